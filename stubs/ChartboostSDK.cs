// Stand-in for the Chartboost ad service: interstitials are cached per location once the SDK is created, and shown from that cache.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		Internal,
		NoAdFound,
	}

	public class CBLocation
	{
		static readonly Dictionary<string, CBLocation> sLocations = new Dictionary<string, CBLocation>();

		public static readonly CBLocation Default = locationFromName("Default");

		public static CBLocation locationFromName(string name)
		{
			if (!sLocations.TryGetValue(name, out var location))
			{
				sLocations[name] = location = new CBLocation();
			}
			return location;
		}
	}

	public static class Chartboost
	{
		static bool sInitialized;
		static readonly HashSet<CBLocation> sCached = new HashSet<CBLocation>();

		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;

		public static bool isInitialized() => sInitialized;

		public static void CreateWithAppId(string appId, string appSignature)
		{
			sInitialized = true;
		}

		public static bool hasInterstitial(CBLocation location) => sCached.Contains(location);

		public static void cacheInterstitial(CBLocation location)
		{
			if (!sInitialized)
			{
				didFailToLoadInterstitial?.Invoke(location, CBImpressionError.Internal);
				return;
			}
			// Caches at once and reports before returning, with no ad request. Chartboost instead
			// loads the ad over the network and reports later.
			sCached.Add(location);
			didCacheInterstitial?.Invoke(location);
		}

		public static void showInterstitial(CBLocation location)
		{
			if (sCached.Remove(location))
			{
				didDisplayInterstitial?.Invoke(location);
			}
		}
	}
}
