/*
 * Links exactly two path points; the Points array always has length 2 and starts with both slots
 * null.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class PathJoint
	{
		private int jointID;

		private PathPoint[] points = new PathPoint[2];

		public PathJoint ()
		{
		}

		public int JointID
		{
			get{ return jointID; }
			set{ jointID = value;}
		}

		public PathPoint[] Points
		{
			get{ return points; }
		}

		public void AddPoints (PathPoint first, PathPoint second)
		{
			points [0] = first;
			points [1] = second;
		}
	}
}
