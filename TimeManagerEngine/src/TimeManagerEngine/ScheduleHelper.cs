/*
 * Holds a scene-level list of ODActionResources tasks, which ClearTaskList empties.
 */
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class ScheduleHelper : wqLocalSingletonBehaviour<ScheduleHelper>
	{
		private List<ODActionResources> taskList = new List<ODActionResources>();

		public void ClearTaskList()
		{
			taskList.Clear();
		}
	}
}
