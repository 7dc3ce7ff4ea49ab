using System.Collections.Generic;

namespace TimeManagerEngine
{
	/// <summary>
	/// A route: its points from start to target and its length.
	/// </summary>
	public class PathInfo
	{
		public List<PathPoint> points = new List<PathPoint>();
		public float length;

		public void Add(PathPoint point)
		{
			points.Add(point);
		}

		public void Insert(int index, PathPoint point)
		{
			points.Insert(index, point);
		}
	}

	/// <summary>
	/// A point's state during PathGraph's search: the point it is reached from and the length so far.
	/// </summary>
	public class PathPointToFind
	{
		public const float PNT_NO_WAY = float.MaxValue;

		public PathPoint pathPoint;
		public PathPoint prevPoint;
		public float length = PNT_NO_WAY;

		public void Clear()
		{
			prevPoint = null;
			length = PNT_NO_WAY;
		}
	}
}
