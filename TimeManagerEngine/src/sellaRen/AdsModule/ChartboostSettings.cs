/*
 * ScriptableObject asset holding Chartboost app IDs and signatures per store. ChartboostHelper
 * loads it from Resources/AdsSettings/ChartboostSettings and chooses keys by CurrentStoreType.
 */
using UnityEngine;

namespace sellaRen.AdsModule
{
	[CreateAssetMenu(fileName = "ChartboostSettings", menuName = "AdsModule/ChartboostSettings")]
	public class ChartboostSettings : ScriptableObject
	{
		public enum AndroidStoreType
		{
			GooglePlay,
			Amazon,
		}

		public AndroidStoreType CurrentStoreType;
		public string iOSAppID;
		public string iOSAppSignature;
		public string GooglePlayAppId;
		public string GooglePlayAppSignature;
		public string AmazonAppId;
		public string AmazonAppSignature;
	}
}
