/*
 * ScriptableObject holding the iOS and Android Unity Ads game IDs, loaded by UnityAdsHelper from
 * Resources/AdsSettings/UnityAdsSettings.
 */
using UnityEngine;

namespace sellaRen.AdsModule
{
	[CreateAssetMenu(fileName = "UnityAdsSettings", menuName = "AdsModule/UnityAdsSettings")]
	public class UnityAdsSettings : ScriptableObject
    {
		[Tooltip("Идентификатор приложения для iOS.")]
		public string iOSGameID;
		[Tooltip("Идентификатор приложения для Android.")]
		public string AndroidGameID;
	}
}
