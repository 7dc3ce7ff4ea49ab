/*
 * Checks the level engine in three parts: the tab-separated config parser, level loading through
 * LevelDataManager, and the route search in PathGraph. LoadLevel01 adds the manager to the scene
 * and runs one Step, after which the first level's data is in place. The path tests then search
 * routes either over that level's points or over points given directly to LoadData.
 */
using System.Collections.Generic;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelTests : EngineTest
	{
		static PathPoint Point(int id)
		{
			return PathGraph.I.GetPathPointById(id);
		}

		static void LoadLevel01()
		{
			new GameObject("LevelDataManager").AddComponent<LevelDataManager>();
			EngineHost.Step();
		}

		[Fact]
		public void ConfigTableReadsRowsSkipsBlankLinesAndReadsTextAsZero()
		{
			// The header holds two runs of food, wood, stone and gem columns: the run that follows
			// the worker columns and time fills costs, and the second run fills gives. The blank
			// line yields no row, and the text "many" in Dig's worker column reads as 0.
			var config = ConfigParser.GetConfigData(
				"name\thumorist\tworker\twizard\tfireman\tfood\twood\tstone\tgem\ttime\tfood\twood\tstone\tgem\n" +
				"Chop\t0\t1\t0\t0\t0\t0\t0\t0\t30\t0\t5\t0\t0\n" +
				"\n" +
				"Dig\t0\tmany\t0\t0\t2\t0\t0\t0\t60\t0\t0\t3\t1\n");

			Assert.Equal(new[] { "Chop", "Dig" }, config.costs.actions_resources.Select(r => r.name));
			Assert.Equal(1, config.costs.actions_resources[0].worker);
			Assert.Equal(30, config.costs.actions_resources[0].time);
			Assert.Equal(5, config.gives.actions_resources[0].wood);
			Assert.Equal(0, config.costs.actions_resources[1].worker);
			Assert.Equal(2, config.costs.actions_resources[1].food);
			Assert.Equal(1, config.gives.actions_resources[1].gem);
		}

		[Fact]
		public void LevelFileSetsResourcesPointsAndBuildingsAndLevelsStep()
		{
			LoadLevel01();

			var res = Player.I.ResourcesHave;
			Assert.Equal(new[] { 20, 10, 5, 1 }, new[] { res.food, res.wood, res.stone, res.gem });
			Assert.Equal(new Vector3(4, 3, 0), Point(3).PointPosition);
			Assert.True(Point(2).IsObstaclePoint);
			Assert.True(LevelDataManager.I.IsBuildingPresent(ObjectType.Obj_House02));
			Assert.False(LevelDataManager.I.IsBuildingPresent(ObjectType.Obj_House03));
			Assert.False(LevelDataManager.I.IsBuildingPresent(ObjectType.Obj_Obstacle));
			Assert.Equal(1, wqGlobalSingletonBehaviour<AppTimer>.I.gameTimeScale);

			// Level 2 replaces the resources, the buildings and the path points, so point 3 is
			// gone there; going back restores level 1's values, including the obstacle at point 2.
			LevelDataManager.I.NextLevel();
			Assert.Equal(2, Player.I.CurrentLevel);
			Assert.Equal(30, Player.I.ResourcesHave.food);
			Assert.True(LevelDataManager.I.IsBuildingPresent(ObjectType.Obj_House03));
			Assert.Null(Point(3));
			LevelDataManager.I.PrevLevel();
			Assert.Equal(1, Player.I.CurrentLevel);
			Assert.Equal(20, Player.I.ResourcesHave.food);
			Assert.True(Point(2).IsObstaclePoint);
		}

		[Fact]
		public void ShortestRouteCountsItsFirstEdge()
		{
			PathGraph.I.LoadData(
				new List<LDPathPoint>
				{
					new LDPathPoint { id = 1, pos_x = 0, pos_y = 0 },
					new LDPathPoint { id = 2, pos_x = 1, pos_y = 0 },
					new LDPathPoint { id = 3, pos_x = 9, pos_y = -5 },
					new LDPathPoint { id = 4, pos_x = 10, pos_y = 0 },
				},
				new List<LDPathJoint>
				{
					new LDPathJoint { id = 1, point_id01 = 1, point_id02 = 2 },
					new LDPathJoint { id = 2, point_id01 = 2, point_id02 = 4 },
					new LDPathJoint { id = 3, point_id01 = 1, point_id02 = 3 },
					new LDPathJoint { id = 4, point_id01 = 3, point_id02 = 4 },
					new LDPathJoint { id = 5, point_id01 = 3, point_id02 = 99 },
				});

			// Route 1-2-4 is 1 + 9 = 10 long, while 1-3-4 is about 10.30 + 5.10 = 15.40, so an
			// expected length of 10 shows that the first edge, 1 to 2, is counted. Joint 5 names
			// the absent point 99, and point 3 keeps only its two valid joints.
			var path = PathGraph.I.CalculatePath(Point(1), Point(4));

			Assert.Equal(new[] { 1, 2, 4 }, path.points.Select(p => p.PointID));
			Assert.Equal(10, path.length, 3);
			Assert.Equal(2, Point(3).Joints.Count);
		}

		[Fact]
		public void ObstaclePointIsPassedOnlyAsTargetOrWhenIgnored()
		{
			LoadLevel01();

			// In level 1, point 2 is an obstacle, so the route to point 4 goes through point 3.
			// Point 2 can still be reached as the target itself, and passing true as the third
			// argument lets the route cross it.
			Assert.Equal(new[] { 1, 3, 4 }, PathGraph.I.CalculatePath(Point(1), Point(4)).points.Select(p => p.PointID));
			Assert.Equal(new[] { 1, 2 }, PathGraph.I.CalculatePath(Point(1), Point(2)).points.Select(p => p.PointID));
			Assert.Equal(new[] { 1, 2, 4 }, PathGraph.I.CalculatePath(Point(1), Point(4), true).points.Select(p => p.PointID));
		}

		[Fact]
		public void NoRouteGivesBothEndsAndNoWay()
		{
			LoadLevel01();
			// Point 1 is still found after this call, so LoadData adds the unjoined point 9 next
			// to level 1's points rather than replacing them.
			PathGraph.I.LoadData(new List<LDPathPoint> { new LDPathPoint { id = 9, pos_x = 20, pos_y = 0 } }, new List<LDPathJoint>());

			var path = PathGraph.I.CalculatePath(Point(1), Point(9));

			Assert.Equal(new[] { 1, 9 }, path.points.Select(p => p.PointID));
			Assert.Equal(PathPointToFind.PNT_NO_WAY, path.length);
		}
	}
}
