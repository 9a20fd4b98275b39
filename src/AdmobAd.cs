/*
 * Wraps one Google Mobile Ads interstitial for AdsManager. Building it starts a load at once. Its
 * events are forwarded to the AdsManager singleton with true as the network flag, and the loaded
 * field mirrors the last load result for AdsManager to poll.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdmobAd {
	
	public bool					loaded;
	private InterstitialAd 		interstitial;
	private AdRequest			request;
	
	public AdmobAd()
	{
		createAd();
	}
	
	public void createAd()
	{
		// Reads adId from the singleton, so AdsManager must set it before any AdmobAd is built.
		interstitial = new InterstitialAd(AdsManager.instance.adId);
		
		interstitial.OnAdLoaded += this.OnAdLoaded;
		interstitial.OnAdClosed += this.OnAdClosed;
		interstitial.OnAdFailedToLoad += this.OnAdFailedToLoad;
		interstitial.OnAdOpening += this.OnAdOpening;
		
		request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}
	
	public void OnAdLoaded(object sender, EventArgs args)
	{
		AdsManager.instance.OnAdLoaded(true);
		MonoBehaviour.print("OnAdLoaded event received.");
		loaded = true;
	}
	
	public void OnAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("OnAdClosed event received.");
		AdsManager.instance.OnAdClosed(true);
	}
	
	public void OnAdFailedToLoad(object sender, EventArgs args)
	{
		MonoBehaviour.print("OnAdFailedToLoad event received.");
		AdsManager.instance.OnAdFailedToLoad(true);
		loaded = false;
	}
	
	public void OnAdOpening(object sender, EventArgs args)
	{
		MonoBehaviour.print("OnAdOpening event received.");
		AdsManager.instance.OnAdOpening(true);
	}
	
	public void show()
	{
		// Cleared before the check so Update will not pick this ad again.
		loaded = false;
		if(!interstitial.IsLoaded())
		{
			MonoBehaviour.print("show - not loaded");
			return;
		}
		interstitial.Show();
	}
}
