namespace sellaRen.AdsModule
{
	public static class AdsModuleHelper
	{
		/// <summary>
		/// Switches every ad helper off, except those set to ignore it.
		/// </summary>
		public static bool sAdsEnabled = true;
	}
}
