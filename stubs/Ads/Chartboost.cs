// Stand-in for the Chartboost ads SDK: the component is initialized once it has woken, reports
// initialized on its first frame, caches an interstitial at once, and showing one reports it
// displayed and closed and prints one line instead of showing an ad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public enum CBImpressionError
	{
	}

	public enum CBClickError
	{
	}

	public class Chartboost : MonoBehaviour
	{
		public static event Action<bool> didInitialize;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;

		public static event Action<CBLocation, CBClickError> didFailToRecordClick;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;

		public static event Action didPauseClickForConfirmation;

		public static event Action<CBLocation> willDisplayVideo;

		private static bool initialized;
		private static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		void Awake()
		{
			initialized = true;
		}

		void Start()
		{
			didInitialize?.Invoke(true);
		}

		public static bool isInitialized()
		{
			return initialized;
		}

		/// <summary>
		/// The setting is ignored: once showInterstitial removes a location, nothing caches it
		/// again, whereas the SDK with auto-caching on fetches the next ad by itself.
		/// </summary>
		public static void setAutoCacheAds(bool autoCacheAds)
		{
		}

		public static void setShouldPrefetchVideoContent(bool shouldPrefetch)
		{
		}

		public static void cacheInterstitial(CBLocation location)
		{
			cached.Add(location);
			didCacheInterstitial?.Invoke(location);
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return cached.Contains(location);
		}

		/// <summary>
		/// Shows the cached interstitial unless a shouldDisplayInterstitial handler says no.
		/// </summary>
		public static void showInterstitial(CBLocation location)
		{
			if(shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
				return;
			// It goes on even if nothing was cached for the location, and
			// didFailToLoadInterstitial is never raised here, unlike the SDK, which reports an ad
			// that fails to load.
			cached.Remove(location);
			Debug.Log("Chartboost showed an interstitial ad");
			didDismissInterstitial?.Invoke(location);
			didCloseInterstitial?.Invoke(location);
		}
	}
}
