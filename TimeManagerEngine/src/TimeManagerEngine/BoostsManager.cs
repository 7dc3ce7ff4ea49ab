/*
 * Keeps the level's boost names. LoadData copies the list, so later changes to the caller's list
 * don't reach it.
 */
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class BoostsManager : wqLocalSingletonBehaviour<BoostsManager>
	{
		private List<string> availableBoosts = new List<string>();

		public void LoadData(List<string> boosts)
		{
			availableBoosts = new List<string>(boosts);
		}
	}
}
