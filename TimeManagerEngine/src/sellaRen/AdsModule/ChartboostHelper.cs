/*
 * Drives Chartboost interstitial ads for one location and relays the SDK's cache, load-failure and
 * display events to UnityEvents set in the inspector. OnEnable starts the SDK once, using store
 * keys from a settings asset, and subscribes to the SDK's static events; OnDisable removes those
 * subscriptions. Loading and showing both obey the shared AdsModuleHelper.sAdsEnabled switch
 * unless IgnoreAdsModuleHelper is set.
 */
using UnityEngine;
using UnityEngine.Events;

namespace sellaRen.AdsModule
{
	public class ChartboostHelper : AdBehaviour
	{
		private const string kSettingsPath = "AdsSettings/ChartboostSettings";

		[Header("Chartboost Settings")]
		[Tooltip("Название места, где расположена реклама.")]
		[SerializeField] private string m_LocationName;
		[SerializeField] private UnityEvent m_OnAdLoaded;
		[SerializeField] private UnityEvent m_OnAdFailedToLoad;
		[SerializeField] private UnityEvent m_OnAdShowed;

		private ChartboostSDK.CBLocation m_Location;

		/// <summary>
		/// Static, so it is loaded once and shared by every helper instance.
		/// </summary>
		private static ChartboostSettings sAdsSettings;

		/// <summary>
		/// SDK creation runs only while Chartboost is not yet initialized, so later instances reuse
		/// the existing session.
		/// </summary>
		private void OnEnable()
		{
			if (!ChartboostSDK.Chartboost.isInitialized())
			{
				if (sAdsSettings == null)
				{
					sAdsSettings = Resources.Load<ChartboostSettings>(kSettingsPath);
					if (sAdsSettings == null)
					{
						Debug.LogError("ChartboostSettings not found!");
						// This removes only this component, so no events are subscribed and no ad
						// is loaded.
						Destroy(this);
						return;
					}
				}

				// Any store type other than Amazon uses the Google Play keys; the iOS fields are
				// not read here.
				if (sAdsSettings.CurrentStoreType == ChartboostSettings.AndroidStoreType.Amazon)
				{
					ChartboostSDK.Chartboost.CreateWithAppId(sAdsSettings.AmazonAppId, sAdsSettings.AmazonAppSignature);
				}
				else
				{
					ChartboostSDK.Chartboost.CreateWithAppId(sAdsSettings.GooglePlayAppId, sAdsSettings.GooglePlayAppSignature);
				}
			}

			// An empty location name falls back to the SDK's default location.
			if (string.IsNullOrEmpty(m_LocationName))
			{
				m_Location = ChartboostSDK.CBLocation.Default;
			}
			else
			{
				m_Location = ChartboostSDK.CBLocation.locationFromName(m_LocationName);
			}

			// The handlers ignore the location argument, so every enabled helper reacts to events
			// for any location.
			ChartboostSDK.Chartboost.didCacheInterstitial += OnLoadInterstitial;
			ChartboostSDK.Chartboost.didFailToLoadInterstitial += OnFailToLoadInterstitial;
			ChartboostSDK.Chartboost.didDisplayInterstitial += OnAdShowed;

			if (LoadAdsOnEnable)
			{
				LoadInterstitial();
			}
		}

		private void OnDisable()
		{
			ChartboostSDK.Chartboost.didCacheInterstitial -= OnLoadInterstitial;
			ChartboostSDK.Chartboost.didFailToLoadInterstitial -= OnFailToLoadInterstitial;
			ChartboostSDK.Chartboost.didDisplayInterstitial -= OnAdShowed;
		}

		public void LoadInterstitial()
		{
			if (!IgnoreAdsModuleHelper && !AdsModuleHelper.sAdsEnabled)
			{
				return;
			}

			// An ad already cached for this location is kept rather than requested again.
			if (ChartboostSDK.Chartboost.hasInterstitial(m_Location))
			{
				return;
			}

			ChartboostSDK.Chartboost.cacheInterstitial(m_Location);
		}

		public void ShowInterstitial()
		{
			// A disabled helper does not show ads, even when called from its own load callback.
			if (!enabled)
			{
				return;
			}

			if (!IgnoreAdsModuleHelper && !AdsModuleHelper.sAdsEnabled)
			{
				return;
			}

			if (ChartboostSDK.Chartboost.hasInterstitial(m_Location))
			{
				ChartboostSDK.Chartboost.showInterstitial(m_Location);
			}
		}

		private void OnLoadInterstitial(ChartboostSDK.CBLocation obj)
		{
			if (!IgnoreAdsModuleHelper && !AdsModuleHelper.sAdsEnabled)
			{
				return;
			}

			// With ShowAdsOnLoad set, the ad is shown before m_OnAdLoaded fires.
			if (ShowAdsOnLoad)
			{
				ShowInterstitial();
			}

			m_OnAdLoaded.Invoke();
		}


		private void OnFailToLoadInterstitial(ChartboostSDK.CBLocation arg1, ChartboostSDK.CBImpressionError arg2)
		{
			m_OnAdFailedToLoad.Invoke();
			Debug.Log("Chartboost: m_OnAdFailedToLoad");
		}

		private void OnAdShowed(ChartboostSDK.CBLocation obj)
		{
			m_OnAdShowed.Invoke();
		}
	}
}
