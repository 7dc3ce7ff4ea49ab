/*
 * Builds a graph of positioned points joined by two-ended joints from loaded level data.
 * CalculatePath then finds the shortest route between two points. The search is Dijkstra-like:
 * each point has a PathPointToFind record holding its best known length and previous point. A list
 * of records is kept sorted by that length, and the route is read back by walking previous points
 * from the target. Points that hold blocking objects are skipped unless they are the target or
 * obstacles are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace TimeManagerEngine
{
	public class PathGraph : wqLocalSingletonBehaviour<PathGraph>
	{
		/// <summary>
		/// Shared scratch fields reused across calls; one instance is not suited to overlapping
		/// searches.
		/// </summary>
		private Vector3 tempPos = Vector3.zero;
		private PathPoint tempPoint;
		private PathJoint tempJoint;
		private float pathLength;

		private List<PathPoint> pathPoints = new List<PathPoint>();
		private List<PathJoint> pathJoints = new List<PathJoint>();

		/// <summary>
		/// Keyed by the PathPoint object, not its id, so points with duplicate ids get separate
		/// records.
		/// </summary>
		private Dictionary <PathPoint, PathPointToFind> pathPointsToFind = new Dictionary <PathPoint, PathPointToFind>();
		private PathPointToFind tempPntToFind;

		private List<PathPointToFind> sortedPointsList = new List<PathPointToFind>();

		/// <summary>
		/// Linear scan; with duplicate ids the first point loaded wins.
		/// </summary>
		public PathPoint GetPathPointById (int id)
		{
			foreach (var pt in pathPoints)
			{
				if (pt.PointID == id)
				{
					return pt;
				}
			}
			return null; 
		}

		public void ClearAll ()
		{
			pathPoints.Clear();
			pathJoints.Clear ();
			pathPointsToFind.Clear ();
		}

		public void LoadData (List <LDPathPoint> path_points, List <LDPathJoint> path_joints)
		{
			foreach (var pt in path_points)
			{
				// Vector3 is a struct, so each point gets its own copy of tempPos.
				tempPos.x = pt.pos_x;
				tempPos.y = pt.pos_y;
				tempPos.z = 0.0f;

				tempPoint = new PathPoint();
				tempPoint.PointID = pt.id;
				tempPoint.PointObjects = new List <BaseObject>();
				tempPoint.PointPosition = tempPos;

				pathPoints.Add (tempPoint);

				tempPntToFind = new PathPointToFind();
				tempPntToFind.pathPoint = tempPoint;
				pathPointsToFind.Add (tempPoint, tempPntToFind);
			}

			PathPoint point01 = null;
			PathPoint point02 = null;
			foreach (var jnt in path_joints)
			{
				point01 = GetPathPointById (jnt.point_id01);
				point02 = GetPathPointById (jnt.point_id02);

				// A joint naming an unknown point id is dropped silently rather than half-linked.
				if (point01 == null || point02 == null)
				{
					continue;
				}

				tempJoint = new PathJoint();
				tempJoint.JointID = jnt.id;
				tempJoint.AddPoints (point01, point02);

				point01.AddJoint (tempJoint);
				point02.AddJoint (tempJoint);

				pathJoints.Add (tempJoint);
			}
		}


		public PathInfo CalculatePath (PathPoint fromPnt, PathPoint toPnt, bool ignoreObstacles = false)
		{
			PathInfo path = new PathInfo();

			bool canFinish = false;
			pathLength = 0.0f;

			// Every record is reset before each search, so results from an earlier call do not
			// leak in.
			foreach (var ptF in pathPointsToFind.Values)
			{
				ptF.Clear();
			}

			// Throws KeyNotFoundException if fromPnt was not loaded through LoadData.
			sortedPointsList.Add (pathPointsToFind[fromPnt]);

			while (sortedPointsList.Count > 0)
			{
				tempPntToFind = sortedPointsList [0];
				sortedPointsList.RemoveAt (0);

				foreach (var jnt in tempPntToFind.pathPoint.Joints)
				{
					var jntPnts = jnt.Points;

					if (jntPnts == null)
					{
						continue;
					}

					tempPoint = null;
					// Picks the joint's far end: skips the current point and the point it was
					// reached from.
					for (int i = 0; i < jntPnts.Length; i++)
					{
						var pnt = jntPnts[i];
						if (pnt == tempPntToFind.pathPoint || pnt == tempPntToFind.prevPoint)
						{
							continue;
						}
						tempPoint = pnt;
						break;
					}
					if (tempPoint == null)
					{
						continue;
					}

					if (tempPoint.IsObstaclePoint && tempPoint != toPnt && !ignoreObstacles)
					{
						continue;
					}

					// Cost is measured by walking the current point's previous-point chain back to
					// the start. For example, with A at (0,0), B at (3,4) and C at (3,10), the
					// route A-B-C costs 5 to reach B and 5 + 6 = 11 to reach C.
					pathLength = this.CalculatePathLength (pathPointsToFind[fromPnt], tempPntToFind);
					pathLength += Vector3.Magnitude (tempPntToFind.pathPoint.PointPosition - tempPoint.PointPosition);

					if (pathPointsToFind[tempPoint].length > pathLength)
					{
						pathPointsToFind[tempPoint].prevPoint = tempPntToFind.pathPoint;
						pathPointsToFind[tempPoint].length = pathLength;

						// Remove-then-add keeps a record in the queue once; the sort below
						// restores order.
						sortedPointsList.Remove (pathPointsToFind[tempPoint]);
						sortedPointsList.Add (pathPointsToFind[tempPoint]);
					}

					if (toPnt == tempPoint)
					{
						canFinish = true;
						// Only leaves the joint loop; the outer loop still drains the queue, so
						// the list is empty when the next search starts.
						break;
					}
				}

				// sort after cycle instead of each step
				sortedPointsList.Sort ((pnt01, pnt02) => pnt01.length.CompareTo (pnt02.length));
			}

			// Path result create
			if (canFinish)
			{
				tempPntToFind = pathPointsToFind[toPnt];
				// Walks prevPoint links from the target back to the start, prepending each point
				// so the route reads start to target.
				while (tempPntToFind.pathPoint != fromPnt)
				{
					path.Insert (0, tempPntToFind.pathPoint);

					tempPntToFind = pathPointsToFind[tempPntToFind.prevPoint];
				}
				path.Insert (0, fromPnt);
				path.length = CalculatePathLength (path.points);
			}
			else
			{
				// With no route, the result is the two endpoints with the length set to
				// PNT_NO_WAY.
				path.Add (fromPnt);
				path.Add (toPnt);
				path.length = PathPointToFind.PNT_NO_WAY;
			}

			// Return result
			return path;
		}

		public static float CalculatePathLength (PathInfo path)
		{
			return CalculatePathLength (path.points);
		}

		public static float CalculatePathLength (List<PathPoint> points)
		{
			float length = 0.0f;
			// Sums straight segments between consecutive points; zero or one point gives 0.
			for (int i = 0; i < points.Count - 1; i++)
			{
				length += Vector3.Distance (points[i].PointPosition, points[i + 1].PointPosition);
			}
			return length;
		}
		
		private float CalculatePathLength (PathPointToFind startPnt, PathPointToFind endPnt)
		{
			float length = 0.0f;
			
			// Stops at the start point or at a point with no predecessor, so an unreached point
			// adds nothing.
			while (endPnt.pathPoint != startPnt.pathPoint && endPnt.prevPoint != null)
			{
				length += Vector3.Magnitude (endPnt.pathPoint.PointPosition - endPnt.prevPoint.PointPosition);
				endPnt = pathPointsToFind[endPnt.prevPoint];
			}
			return length; 
		}
	}
}
