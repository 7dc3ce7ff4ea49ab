/*
 * Plain classes that a level's JSON is read into. The lists start empty, so a file without one of
 * those keys still gives an empty list, but the two conditions stay null in that case. Everything
 * is placed by point id: LDPathJoint names the two points it joins, and LDObject and LDEnemy name
 * the point they stand on. Clear empties the lists but keeps both condition objects.
 */
using System.Collections.Generic;

namespace TimeManagerEngine
{
	/// <summary>
	/// One level file; property names match its JSON keys.
	/// </summary>
	public class LDLevel
	{
		public LDStartCondition start_condition { get; set; }
		public LDEndCondition end_condition { get; set; }
		public List<LDLevelTask> level_tasks { get; set; } = new List<LDLevelTask>();
		public List<LDPathPoint> path_points { get; set; } = new List<LDPathPoint>();
		public List<LDPathJoint> path_joints { get; set; } = new List<LDPathJoint>();
		public List<LDObject> objects { get; set; } = new List<LDObject>();
		public List<LDEnemy> enemies { get; set; } = new List<LDEnemy>();

		public void Clear()
		{
			level_tasks.Clear();
			path_points.Clear();
			path_joints.Clear();
			objects.Clear();
			enemies.Clear();
		}
	}

	public class LDStartCondition
	{
		/// <summary>
		/// Starting amounts of the same four resources that ResourcesAmount holds.
		/// </summary>
		public int food { get; set; }
		public int wood { get; set; }
		public int stone { get; set; }
		public int gem { get; set; }

		public int house01 { get; set; }
		public int mill01 { get; set; }
		public int sawmill01 { get; set; }
		public int quarry01 { get; set; }
		public int mine01 { get; set; }
		public int barracks01 { get; set; }
		public int magichouse01 { get; set; }
		public int humoristhouse01 { get; set; }

		/// <summary>
		/// Has no default, so it is null when the key is absent. Passing null to
		/// BoostsManager.LoadData throws, because new List&lt;string&gt;(null) throws.
		/// </summary>
		public List<string> availableBoosts { get; set; }
	}

	public class LDEndCondition
	{
		/// <summary>
		/// The level's time limit in seconds.
		/// </summary>
		public int time { get; set; }
	}

	public class LDLevelTask
	{
		public ObjectType type { get; set; }
		public int count { get; set; }
	}

	public class LDPathPoint
	{
		public int id { get; set; }
		public float pos_x { get; set; }
		public float pos_y { get; set; }
	}

	public class LDPathJoint
	{
		public int id { get; set; }
		/// <summary>
		/// The two ends of a joint, given as LDPathPoint ids.
		/// </summary>
		public int point_id01 { get; set; }
		public int point_id02 { get; set; }
	}

	public class LDObject
	{
		public ObjectType type { get; set; }
		public int point_id { get; set; }
	}

	/// <summary>
	/// A chest dropped on point_id when the level's game time reaches time seconds.
	/// </summary>
	public class LDEnemy
	{
		/// <summary>
		/// Must match an LDPathPoint id. EnemyManager drops an entry whose id is unknown without
		/// making a chest.
		/// </summary>
		public int point_id { get; set; }
		public float time { get; set; }
	}
}
