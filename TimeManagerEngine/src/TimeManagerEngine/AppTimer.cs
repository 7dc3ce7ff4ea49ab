namespace TimeManagerEngine
{
	public class AppTimer : wqGlobalSingletonBehaviour<AppTimer>
	{
		/// <summary>
		/// 0 freezes game time, 1 runs it at real speed.
		/// </summary>
		public float gameTimeScale = 1;
	}
}
