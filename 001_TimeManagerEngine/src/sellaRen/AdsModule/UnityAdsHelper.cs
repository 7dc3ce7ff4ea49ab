using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace sellaRen.AdsModule
{
	public class UnityAdsHelper : AdBehaviour
	{
		private const string kSettingsPath = "AdsSettings/UnityAdsSettings";

		[Header("UnityAds Settings")]
		[Tooltip("Идентификатор рекламной зоны.\nЕсли поле оставить пустым,\nбудет показана реклама по умолчанию.")]
		[SerializeField] private string m_ZoneID = kRewardedVideoZoneID;
		[Tooltip("Время, останавливающее проверку на загрузку рекламы.")]
		[SerializeField, Range(0, 180)] private float m_LoadingTimeout = 10;
		[Header("Ads Load")]
		[SerializeField] private UnityEvent m_OnStartLoading;
		[SerializeField] private UnityEvent m_OnEndLoading;
		[SerializeField] private UnityEvent m_OnLoadingFailed;
		[Header("Ads Show")]
		[SerializeField] private UnityEvent m_OnStartShow;
		[SerializeField] private UnityEvent m_OnEndShow;
		[SerializeField] private UnityEvent m_OnShowFailed;

		private Coroutine m_LoadCoroutine;

		private static UnityAdsSettings sAdsSettings;

		private const string kRewardedVideoZoneID = "rewardedVideo";
		private const bool kIsTestMode = false;

		private void OnEnable()
        {
			// The settings are cached in a static field shared by all instances, so the load runs
			// only until the first success.
			if (sAdsSettings == null)
			{
				sAdsSettings = Resources.Load<UnityAdsSettings>(kSettingsPath);
				if (sAdsSettings == null)
				{
					Debug.LogError("UnityAdsSettings not found!");
					Destroy(this);
					return;
				}
			}
        }

        public void LoadVideo()
        {
			if (!IgnoreAdsModuleHelper && !AdsModuleHelper.sAdsEnabled)
			{
				return;
			}

			// Only one readiness check runs at a time. Calls made while one is running are
			// ignored.
			if (m_LoadCoroutine != null)
			{
				return;
			}

			m_LoadCoroutine = StartCoroutine(IsVideoReady());
		}

		public void ShowVideo()
        {

        }


		/// <summary>
		/// This waits one frame after m_OnStartLoading and then clears the handle, so LoadVideo can
		/// start another check.
		/// </summary>
		private IEnumerator IsVideoReady()
		{
			m_OnStartLoading.Invoke();
			yield return null;

			m_LoadCoroutine = null;
		}
    }
}
