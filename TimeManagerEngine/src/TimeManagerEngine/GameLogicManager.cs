namespace TimeManagerEngine
{
	public class GameLogicManager : wqLocalSingletonBehaviour<GameLogicManager>
	{
		/// <summary>
		/// Called once the level is loaded: game time runs again and the scene's tutorial, if any,
		/// starts.
		/// </summary>
		public void OnLevelStart()
		{
			wqGlobalSingletonBehaviour<AppTimer>.I.gameTimeScale = 1;

			TutorialImplementation tutorial = FindObjectOfType<TutorialImplementation>();
			if (tutorial != null)
			{
				tutorial.Launch();
			}
		}
	}
}
