/*
 * Holds one graph node: an id, a position, its joints and the game objects standing on it. Several
 * properties classify the point by those objects. PathGraph relies on IsObstaclePoint to decide
 * which points a route may pass through.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using System;

namespace TimeManagerEngine
{
	[Serializable]
	public class PathPoint
	{
		private int pointID;
		private Vector3 pointPosition = Vector3.zero;
		private List<PathJoint> joints = new List<PathJoint>();
		private List <BaseObject> pointObjects = new List <BaseObject>();

		public PathPoint ()
		{
		}

		public int PointID
		{
			get{ return pointID; }
			set{ pointID = value;}
		}

		public bool IsObjectPoint
		{
			// Counts null entries too, so any non-empty list makes this true.
			get{ return (pointObjects.Count == 0) ? false : true; }
		}

		public List <BaseObject> PointObjects
		{
			get{ return pointObjects; }
			set{ pointObjects = value;}
		}

		public Vector3 PointPosition
		{
			get{ return pointPosition; }
			set{ pointPosition = value;}
		}

		public List<PathJoint> Joints
		{
			get{ return joints; }
		}

		public void AddJoint (PathJoint jnt)
		{
			joints.Add (jnt);
		}
		public void DelJoint (PathJoint jnt)
		{
			joints.Remove (jnt);
		}

		public bool IsObstaclePoint
		{
			get
			{
				// A null object list or null entries are treated as non-blocking.
				if (pointObjects == null)
				{
					return false;
				}

				for (int i = 0; i < pointObjects.Count; i++)
				{
					var obj = pointObjects [i];

					if (obj == null)
					{
						continue;
					}

					// The point blocks when it holds any obstacle, resource, bees or troll object.
					// An inactive portal or an unrestored cableway also blocks it.
					if (obj.IsObstacle || 
						obj.IsResource || 
						obj.IsObst_Bees ||
						(obj.IsPortal && !(obj as Portal).isActivated ||
						 obj.IsCableway && !(obj as Cableway).isRestore ||
						 obj.IsTroll))
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsDeactivatedPortalPoint
		{
			get
			{
				// The casts rely on IsPortal and IsCableway meaning the object is that type;
				// otherwise the cast gives null.
				return pointObjects.Any (a => a.IsPortal && !(a as Portal).isActivated);
			}
		}
		
		public bool IsActivatedPortalPoint
		{
			get
			{
				return pointObjects.Any (a => a.IsPortal &&  (a as Portal).isActivated);
			}
		}

		public bool IsRepairedCablewayPoint
		{
			get
			{
				return pointObjects.Any (a => a.IsCableway && (a as Cableway).isRestore);
			}
		}

		public bool IsBrokenCablewayPoint
		{
			get
			{
				return pointObjects.Any (a => a.IsCableway && !(a as Cableway).isRestore);
			}
		}
	}
}
