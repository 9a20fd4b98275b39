/*
 * Picks between AdMob and Chartboost interstitials and decides when one may load or show. Start
 * waits for a working connection, then builds one ad. Update shows a loaded ad for a recent
 * request, and reloads when needLoadAd is set and the create timer allows. The wrappers' callbacks
 * set needLoadAd, push the timer forward and count load errors per network; those counts choose
 * the next network.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdsManager : MonoBehaviour
{
	public enum EMode
	{
		admobFirst,
		chartboostFirst,
		onlyAdmob,
		onlyChartboost
	}
	
	public EMode				mode;
	
	private const 	string		GOOGLE_PLAY_AD_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
	private const 	string		AMAZON_AD_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
	private const   float		NO_SPAM_TIME = 12f;
	
	public static 	AdsManager	instance;
	public 			bool		enableLogs;
	public 			bool 		enableAdmob = true;
	public			bool		enableChartboost = true;
	private			bool		needShow;
	private			float		showTime;
	
	private 		float		_nextShowAllowTime;
	private 		float		_nextCreateAllowTime;
	
	public 			string		adId;
	private			bool		needLoadAd;
	
	private			int			admobLoadErrors;
	private			AdmobAd		admobAd;
	
	private			int			chartboostLoadErrors;
	private			ChartboostAd	chartboostAd;

	private	bool				admobLoaded { get { return admobAd != null && admobAd.loaded; } }
	private	bool				chartboostLoaded { get { return chartboostAd != null && chartboostAd.loaded; } }

	void Awake()
	{	
		// A second manager destroys its own object, so only the first survives scene loads.
		if(instance != null) 
		{
			Destroy(gameObject);
		}else
		{
			instance = this;
			_nextShowAllowTime = 0f;
			_nextCreateAllowTime = 0f;
			
			transform.parent = null;
			DontDestroyOnLoad(gameObject);

			// Adding 3 AdMob errors up front tilts both network comparisons toward Chartboost; in
			// Start, 3 <= 0 fails and Chartboost is built.
			if(mode == EMode.chartboostFirst)
			{
				admobLoadErrors += 3;
			}

		}
	}

	public void setChartBoostFirst()
	{
		admobLoadErrors += 3;
	}

	private IEnumerator checkInternetConnection(Action<bool> action)
	{
		UnityEngine.Networking.UnityWebRequest www = new UnityEngine.Networking.UnityWebRequest("http://google.com");
			
		yield return www.SendWebRequest();
			
		if(!string.IsNullOrEmpty(www.error))
		{
			if(enableLogs) Debug.LogWarning("AdsManager - InternetError: " + www.error);
			action(false);
		}else
		{	
			action(true);
		}
	}

	private IEnumerator waitForInternet()
	{
		bool waitForInternet = true;

		while(waitForInternet)
		{
			if(enableLogs) Debug.LogWarning("waitForInternet");
			yield return new WaitForSeconds(3);
			
			// Each check runs as its own coroutine while this loop keeps waiting; a successful
			// check sets the captured flag, which ends the loop on its next pass, so detection
			// takes at least 3 seconds.
			StartCoroutine(checkInternetConnection((isConnected)=>
			{
				                 if (isConnected && waitForInternet)
				{
					if(enableLogs) Debug.LogWarning("AdsManager - Internet connection!");
					waitForInternet = false;
				}
			}));
		}
	}

	
	private IEnumerator Start()
	{
		enabled = false;
		adId =  GeneralProperties.instance.platform == GeneralProperties.EPlatform.googlePlay ? 
            GOOGLE_PLAY_AD_ID : AMAZON_AD_ID;
		
		if(enableLogs) Debug.LogWarning("AdsManager - Check Internet Connection!");
		yield return StartCoroutine(waitForInternet());
		enabled = true;

		
		if(admobLoadErrors <= chartboostLoadErrors)
		{
			if(enableLogs) Debug.LogWarning("AdsManager - Init ADMOB");
			admobAd = new AdmobAd();
		}else
		{
			if(enableLogs) Debug.LogWarning("AdsManager - Init CHARTBOOST");
			chartboostAd = new ChartboostAd();
		}

		_nextCreateAllowTime = Time.time + 20;
	}
	
	public void showInterstitial0()
	{
		// Requests less than NO_SPAM_TIME (12 s) apart are dropped; an accepted request only sets
		// needShow, and Update does the showing.
		if(Time.time < _nextShowAllowTime) 
		{
			if(enableLogs) Debug.LogWarning("AdsManager - showInterstitial: wait " + (instance._nextShowAllowTime - Time.time).ToString("0.00") + "secs to show Ad");
			return;
		}
		
		_nextShowAllowTime = Time.time + NO_SPAM_TIME;
		needShow = true;
		showTime = Time.time;
	}
	
	public static void showInterstitial()
	{
		instance.showInterstitial0();
	}
	
	void Update()
	{
		if(admobLoaded || chartboostLoaded)
		{
			if(needShow)
			{
				needShow = false;
				
				// A request is honoured only within 1 second of being made; if nothing was loaded
				// by then it is discarded once an ad loads. AdMob wins when both are loaded.
				if(Time.time - 1f < showTime)
				{
					if(admobLoaded)
					{
						if(instance.enableLogs) Debug.LogWarning("AdsManager - ADMOB");
						admobAd.show();
					}else
					{
						if(instance.enableLogs) Debug.LogWarning("AdsManager - CHARTBOST");
						chartboostAd.show();
					}
				}
			}
		}
		
		if(needLoadAd) 
		{	
			if(Time.time < _nextCreateAllowTime) return;
			loadAd();
		}
	}
	
	private void loadAd()
	{
		_nextCreateAllowTime = Time.time + 15;
		// AdMob may have one more error than Chartboost here: with 2 AdMob and 1 Chartboost error,
		// 2 <= 2 picks AdMob, while a third AdMob error moves to Chartboost.
		if(enableAdmob && admobLoadErrors <= chartboostLoadErrors + 1)
		{
			admobAd = new AdmobAd();
		}else if(enableChartboost)
		{
			if(chartboostAd == null)
			{
				chartboostAd = new ChartboostAd();
			}else
			{
				chartboostAd.loadAd();
			}
		}
		
		needLoadAd = false;
	}
	
	public void OnAdLoaded(bool isAdmob)
	{
		needLoadAd = false;
	}
	
	public void OnAdClosed(bool isAdmob)
	{
		// show in both wrappers clears loaded, so the closed ad no longer counts; a reload is
		// scheduled unless the other network still holds a loaded ad.
		needLoadAd = !admobLoaded && !chartboostLoaded;
		_nextCreateAllowTime ++;
	}
	
	/// <summary>
	/// Each failure delays the next load by 10 more seconds and adds an error to the reporting
	/// network, steering later loadAd choices away from it.
	/// </summary>
	public void OnAdFailedToLoad(bool isAdmob)
	{
		needLoadAd = true;
		_nextCreateAllowTime += 10;
		
		if(isAdmob) admobLoadErrors++;
		else chartboostLoadErrors++;
	}
	
	public void OnAdOpening(bool isAdmob)
	{
		
	}
	
	public void disableAds()
	{
		enabled = false;
	}
	
	public void enableAds()
	{
		enabled = true;
	}
	
	public bool areEnabled()
	{
		return enabled;
	}
}
