// Stand-in for the Google Mobile Ads (AdMob) SDK: an interstitial that loads at once and, shown,
// reports opened then closed and prints one line instead of showing an ad.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;

		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			Debug.Log("AdMob showed an interstitial ad");
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
