/*
 * Exercises the ad helpers through EngineHost. Most tests put a helper on an inactive object, read
 * its serialized fields from json, record which of its UnityEvents fire, and then activate the
 * object so that its Awake and OnEnable run. Tests that switch ads off set
 * AdsModuleHelper.sAdsEnabled to false before any helper is activated, because EngineTest sets it
 * back to true for every test.
 */
using System.IO;
using System.Reflection;
using ChartboostSDK;
using sellaRen.AdsModule;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AdsTests : EngineTest
	{
		[Fact]
		public void ChartboostCachesAndShowsOnEnable()
		{
			var helper = AddInactive<ChartboostHelper>(@"{ ""m_LocationName"": ""Shown"" }");
			helper.LoadAdsOnEnable = true;
			helper.ShowAdsOnLoad = true;
			var fired = Record(helper, "m_OnAdLoaded", "m_OnAdShowed");

			// Activation alone drives the caching and the showing: OnEnable runs inside SetActive,
			// so both events are recorded before the call returns, with no Step.
			helper.gameObject.SetActive(true);

			Assert.Equal(new[] { "m_OnAdShowed", "m_OnAdLoaded" }, fired);
			Assert.False(Chartboost.hasInterstitial(CBLocation.locationFromName("Shown")));
		}

		[Fact]
		public void ChartboostSwitchedOffCachesOnlyWhenIgnoringTheSwitch()
		{
			AdsModuleHelper.sAdsEnabled = false;
			var off = AddInactive<ChartboostHelper>(@"{ ""m_LocationName"": ""Off"" }");
			off.LoadAdsOnEnable = true;
			var ignoring = AddInactive<ChartboostHelper>(@"{ ""m_LocationName"": ""Ignoring"" }");
			ignoring.LoadAdsOnEnable = true;
			ignoring.IgnoreAdsModuleHelper = true;

			off.gameObject.SetActive(true);
			ignoring.gameObject.SetActive(true);

			Assert.False(Chartboost.hasInterstitial(CBLocation.locationFromName("Off")));
			Assert.True(Chartboost.hasInterstitial(CBLocation.locationFromName("Ignoring")));
		}

		[Fact]
		public void UnityAdsLoadsAndShowsTheVideo()
		{
			var helper = AddInactive<UnityAdsHelper>();
			helper.gameObject.SetActive(true);
			var fired = Record(helper, "m_OnStartLoading", "m_OnEndLoading", "m_OnLoadingFailed", "m_OnStartShow", "m_OnEndShow", "m_OnShowFailed");

			helper.LoadVideo();
			// At 0.02 seconds a frame this is about five Steps, which gives the load time to reach
			// m_OnEndLoading before the show is asked for.
			EngineHost.Run(0.1f);
			helper.ShowVideo();

			Assert.Equal(new[] { "m_OnStartLoading", "m_OnEndLoading", "m_OnStartShow", "m_OnEndShow" }, fired);
		}

		[Fact]
		public void UnityAdsSwitchedOffNeitherLoadsNorShows()
		{
			AdsModuleHelper.sAdsEnabled = false;
			var helper = AddInactive<UnityAdsHelper>();
			helper.gameObject.SetActive(true);
			var fired = Record(helper, "m_OnStartLoading", "m_OnStartShow", "m_OnShowFailed");

			helper.LoadVideo();
			helper.ShowVideo();
			EngineHost.Run(0.1f);

			Assert.Empty(fired);
		}

		[Fact]
		public void HelpersWithoutTheirSettingsAreRemoved()
		{
			// These statics live for the whole process, so the state that earlier tests left in
			// them is cleared before the helpers are created.
			var flags = BindingFlags.Static | BindingFlags.NonPublic;
			typeof(Chartboost).GetField("sInitialized", flags).SetValue(null, false);
			typeof(ChartboostHelper).GetField("sAdsSettings", flags).SetValue(null, null);
			typeof(UnityAdsHelper).GetField("sAdsSettings", flags).SetValue(null, null);
			string settings = Path.Combine(Application.dataPath, "Resources", "AdsSettings");
			// Renaming the folder means Resources finds no settings file under it; the finally
			// block moves it back so that later tests still find it.
			Directory.Move(settings, settings + "_hidden");
			try
			{
				var chartboost = new GameObject("Chartboost").AddComponent<ChartboostHelper>();
				var unityAds = new GameObject("UnityAds").AddComponent<UnityAdsHelper>();

				// No helper is left on either object right after AddComponent, during which Awake
				// and OnEnable ran on an active object.
				Assert.False(chartboost.gameObject.GetComponent<ChartboostHelper>());
				Assert.False(unityAds.gameObject.GetComponent<UnityAdsHelper>());
			}
			finally
			{
				Directory.Move(settings + "_hidden", settings);
			}
		}
	}
}
