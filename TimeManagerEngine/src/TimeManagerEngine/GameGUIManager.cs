using UnityEngine;

namespace TimeManagerEngine
{
	public class GameGUIManager : wqLocalSingletonBehaviour<GameGUIManager>
	{
		/// <summary>
		/// Covers the game's UI, so only the tutorial's items take clicks.
		/// </summary>
		public GameObject blocker;

		public void UIBlockerSetActive(bool active)
		{
			blocker.SetActive(active);
		}
	}
}
