/*
 * LoadData keeps the two condition objects by reference but appends the tasks to its own list.
 * ClearAll must therefore run between levels, or the previous level's tasks remain. ClearAll also
 * sets both conditions to null.
 */
using System.Collections.Generic;

namespace TimeManagerEngine
{
	/// <summary>
	/// Keeps the level's start and end conditions and its tasks.
	/// </summary>
	public class TaskManager : wqLocalSingletonBehaviour<TaskManager>
	{
		private LDStartCondition startCondition;
		private LDEndCondition endCondition;
		private List<LDLevelTask> levelTasks = new List<LDLevelTask>();

		public void LoadData(LDStartCondition start_condition, LDEndCondition end_condition, List<LDLevelTask> level_tasks)
		{
			startCondition = start_condition;
			endCondition = end_condition;
			levelTasks.AddRange(level_tasks);
		}

		public void ClearAll()
		{
			startCondition = null;
			endCondition = null;
			levelTasks.Clear();
		}
	}
}
