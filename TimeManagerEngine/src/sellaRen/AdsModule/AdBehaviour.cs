/*
 * Only inspector settings: whether ads load on enable, whether they show once loaded, and whether
 * AdsModuleHelper's switch is ignored.
 */
using UnityEngine;

namespace sellaRen.AdsModule
{
	public class AdBehaviour : MonoBehaviour
	{
		[Header("Ads Behaviour")]
		public bool LoadAdsOnEnable;
		public bool ShowAdsOnLoad;
		[Tooltip("Показывать рекламу, даже если она выключена в AdsModuleHelper.")]
		public bool IgnoreAdsModuleHelper;
	}
}
