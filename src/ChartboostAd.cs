/*
 * Adapts the Chartboost SDK's static events to the same loaded flag and AdsManager callbacks the
 * AdMob wrapper uses, with false as the network flag. The constructor adds a Chartboost component.
 * When the SDK reports it is initialized, the constructor turns off automatic caching and attaches
 * handlers, so interstitials are cached only by didInitialize and loadAd. Only the interstitial
 * failure, cache and close handlers change loaded or call AdsManager; didInitialize starts a
 * cache, and the rest log or return true.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostAd
{
	public bool	loaded;

	public ChartboostAd()
	{
		if(AdsManager.instance.enableLogs) Debug.LogWarning("AdsManager - init CHARTBOST");
		// Each construction creates a new GameObject named Chartboost holding the SDK component.
		new GameObject("Chartboost").AddComponent<Chartboost>();
		// If the SDK reports no initialization, the constructor returns before any handler is
		// attached, so this instance gets no events and loaded stays false.
		if(!Chartboost.isInitialized())
		{
			Debug.Log("ERROR: Chartboost is not inicialized");
			return;
		}
		// With auto caching off, an interstitial is fetched only when cacheInterstitial is called
		// explicitly.
		Chartboost.setAutoCacheAds(false);
		Chartboost.setShouldPrefetchVideoContent(false);
		SetupDelegates();
	}

	public void loadAd()
	{
		if(AdsManager.instance.enableLogs) Debug.LogWarning("AdsManager - CHARTBOST - loadAd");
		// The result arrives later through didCacheInterstitial or didFailToLoadInterstitial;
		// loaded is not changed here.
		ChartboostSDK.Chartboost.cacheInterstitial(CBLocation.Default);
	}

	void SetupDelegates()
	{
		// These are static SDK events, so the handlers stay attached to the SDK until they are
		// removed.
		Chartboost.didInitialize += didInitialize;
		
		// Interstitial Delegates
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		
		// Failed Click Delegates
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		
		// Rewarded Video Delegates
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		
		// Chartboost In-Plays
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		
		// Confirmation Dialog Delegates
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;

		// General Delegates
		Chartboost.willDisplayVideo += willDisplayVideo;
	}

	/// <summary>
	/// Removes exactly the handlers SetupDelegates attaches; the two lists must be kept matching.
	/// </summary>
	void OnDisable()
	{
		// Remove event handlers
		Chartboost.didInitialize -= didInitialize;
		
		// Interstitial Delegates
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		
		// Failed Click Delegates
		Chartboost.didFailToRecordClick -= didFailToRecordClick;
		
		// Rewarded Video Delegates
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		
		// Chartboost In-Plays
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		
		// Confirmation Dialog Delegates
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
		
		// General Delegates
		Chartboost.willDisplayVideo -= willDisplayVideo;
	}

	#region Chartboost listener

	void didInitialize(bool status)
	{
		Debug.Log(string.Format("CB didInitialize: {0}", status));
		// Starts the first interstitial cache once the SDK reports it has initialized.
		Chartboost.cacheInterstitial(CBLocation.Default);
	}

	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("CB didFailToLoadInterstitial: {0} at location {1}", error, location));
		// Reports the failure to AdsManager, which adds a Chartboost load error and schedules
		// another load.
		AdsManager.instance.OnAdFailedToLoad(false);
		loaded = false;
	}

	void didDismissInterstitial(CBLocation location)
	{
		// Only logs; the close handler below does the state change.
		Debug.Log("CB didDismissInterstitial: " + location);
	}

	void didCloseInterstitial(CBLocation location)
	{        
		// loaded is cleared before OnAdClosed runs because the manager reads chartboostLoaded
		// there to decide whether to reload.
		loaded = false;
		
		AdsManager.instance.OnAdClosed(false);
		
		Debug.Log("CB didCloseInterstitial: " + location);
	}

	void didClickInterstitial(CBLocation location)
	{
		Debug.Log("CB didClickInterstitial: " + location);
	}

	void didCacheInterstitial(CBLocation location)
	{
		// Set before OnAdLoaded so the manager sees a loaded Chartboost ad from this point on.
		loaded = true;
		AdsManager.instance.OnAdLoaded(false);
		Debug.Log("CB didCacheInterstitial: " + location);
	}

	bool shouldDisplayInterstitial(CBLocation location)
	{
		// Always true, so the SDK is allowed to display each interstitial it has cached.
		bool result = true;
		Debug.Log("CB shouldDisplayInterstitial @" + location + " : " + result);
		return result;
	}

	void didDisplayInterstitial(CBLocation location)
	{
		Debug.Log("CB didDisplayInterstitial: " + location);
	}

	/// <summary>
	/// The more-apps handlers below only log their event.
	/// </summary>
	void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("CB didFailToLoadMoreApps: {0} at location: {1}", error, location));
	}

	void didDismissMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("CB didDismissMoreApps at location: {0}", location));
	}

	void didCloseMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("CB didCloseMoreApps at location: {0}", location));
	}

	void didClickMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("CB didClickMoreApps at location: {0}", location));
	}

	void didCacheMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("didCacheMoreApps at location: {0}", location));
	}

	bool shouldDisplayMoreApps(CBLocation location)
	{
		bool result = true;
		Debug.Log(string.Format("CB shouldDisplayMoreApps at location: {0}: {1}", location, result));
		return result;
	}

	void didDisplayMoreApps(CBLocation location)
	{
		Debug.Log("CB didDisplayMoreApps: " + location);
	}

	void didFailToRecordClick(CBLocation location, CBClickError error)
	{
		Debug.Log(string.Format("CB didFailToRecordClick: {0} at location: {1}", error, location));
	}

	/// <summary>
	/// The rewarded video handlers only log; this class grants no reward.
	/// </summary>
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("CB didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}

	void didDismissRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didDismissRewardedVideo: " + location);
	}

	void didCloseRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didCloseRewardedVideo: " + location);
	}

	void didClickRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didClickRewardedVideo: " + location);
	}

	void didCacheRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didCacheRewardedVideo: " + location);
	}

	bool shouldDisplayRewardedVideo(CBLocation location)
	{
		bool result = true;
		Debug.Log("CB shouldDisplayRewardedVideo @" + location + " : " + result);
		return result;
	}

	void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		// The reward amount is written to the log and nothing else.
		Debug.Log(string.Format("CB didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
	}

	void didDisplayRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didDisplayRewardedVideo: " + location);
	}

	/// <summary>
	/// In-play events are logged and otherwise ignored.
	/// </summary>
	void didCacheInPlay(CBLocation location)
	{
		Debug.Log("CB didCacheInPlay called: " + location);
	}

	void didFailToLoadInPlay(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("CB didFailToLoadInPlay: {0} at location: {1}", error, location));
	}

	/// <summary>
	/// Empty body: a paused click gets no response from this class.
	/// </summary>
	void didPauseClickForConfirmation()
	{
	}

	void willDisplayVideo(CBLocation location)
	{
		Debug.Log("CB willDisplayVideo: " + location);
	}

	#endregion
	
	public void show()
	{
		loaded = false;
		// Checks the same Default location that loadAd and didInitialize cache into.
		if(!Chartboost.hasInterstitial(CBLocation.Default))
		{
			Debug.Log("CB show chartboost - not loaded");
			return;
		}
		// loaded was cleared above either way, so a request that finds nothing cached is not
		// retried by Update.
		Chartboost.showInterstitial(CBLocation.Default);
	}
}
