/*
 * Wraps Unity Ads for one zone. OnEnable initializes the SDK once with the platform's game ID from
 * a settings asset. LoadVideo starts a coroutine that polls until the zone is ready or a timeout
 * passes. ShowVideo plays the ad and reports the outcome through inspector UnityEvents. Both calls
 * obey the shared AdsModuleHelper.sAdsEnabled switch unless IgnoreAdsModuleHelper is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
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

		/// <summary>
		/// Non-null while a readiness check runs; IsVideoReady clears it when done.
		/// </summary>
		private Coroutine m_LoadCoroutine;

		/// <summary>
		/// Static, so the settings asset is loaded once for all instances.
		/// </summary>
		private static UnityAdsSettings sAdsSettings;

		private const string kRewardedVideoZoneID = "rewardedVideo";
		private const bool kIsTestMode = false;

		private void OnEnable()
        {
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

			if (!Advertisement.isInitialized)
			{
				// Every platform other than IPhonePlayer, the editor included, uses the Android
				// game ID.
				string gameID = Application.platform == RuntimePlatform.IPhonePlayer ? sAdsSettings.iOSGameID : sAdsSettings.AndroidGameID;
				Advertisement.Initialize(gameID, kIsTestMode);
			}
        }

        public void LoadVideo()
        {
			if (!IgnoreAdsModuleHelper && !AdsModuleHelper.sAdsEnabled)
			{
				return;
			}

			// A second LoadVideo during a running check is ignored rather than starting a parallel
			// poll.
			if (m_LoadCoroutine != null)
			{
				return;
			}

			m_LoadCoroutine = StartCoroutine(IsVideoReady());
		}

		public void ShowVideo()
        {
			if (!IgnoreAdsModuleHelper && !AdsModuleHelper.sAdsEnabled)
			{
				return;
			}

			// An unready zone reports m_OnShowFailed at once, and m_OnStartShow never fires.
			if (!Advertisement.IsReady(m_ZoneID))
			{
				m_OnShowFailed.Invoke();
				return;
			}

			m_OnStartShow.Invoke();

			ShowOptions options = new ShowOptions();
			// Any result other than Failed, including a skipped ad, counts as a finished show.
			options.resultCallback = result =>
			{
				if (result == ShowResult.Failed)
				{
					m_OnShowFailed.Invoke();
				}
				else
				{
					m_OnEndShow.Invoke();
				}
			};
			Advertisement.Show(m_ZoneID, options);
        }


		/// <summary>
		/// After m_OnStartLoading this checks each frame until the zone is ready (m_OnEndLoading) or
		/// m_LoadingTimeout seconds have passed (m_OnLoadingFailed), then clears the handle, so
		/// LoadVideo can start another check.
		/// </summary>
		private IEnumerator IsVideoReady()
		{
			m_OnStartLoading.Invoke();
			// m_OnStartLoading listeners get one frame before the timeout clock starts.
			yield return null;

			float endTime = Time.time + m_LoadingTimeout;
			while (!Advertisement.IsReady(m_ZoneID) && Time.time < endTime)
			{
				yield return null;
			}

			// Readiness is checked again here because the loop also ends on timeout.
			if (Advertisement.IsReady(m_ZoneID))
			{
				m_OnEndLoading.Invoke();
			}
			else
			{
				m_OnLoadingFailed.Invoke();
			}

			m_LoadCoroutine = null;
		}
    }
}
