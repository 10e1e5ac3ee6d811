// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api; src defines Gender, NativeAdType and
// GoogleMobileAds.Common itself): ads load at once when asked, show, and fire their events as a
// loaded, shown, rewarded and closed ad would, at once on the caller's thread.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest { public class Builder { public AdRequest Build() { return new AdRequest(); } } }
	public class AdSize { public static readonly AdSize Banner = new AdSize(); }
	public enum AdPosition { Top, Bottom }
	public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
	public class CustomNativeEventArgs : EventArgs { }
	public class Reward : EventArgs { }

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdPosition position;
		bool visible;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; this.position = position; }
		public void LoadAd(AdRequest request) { Show(); }
		public void Show() { if (!visible) Debug.Log("AdMob: banner " + adUnitId + " shown at " + position); visible = true; }
		public void Hide() { if (visible) Debug.Log("AdMob: banner " + adUnitId + " hidden"); visible = false; }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("AdMob: interstitial " + adUnitId + " shown");
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>The one rewarded video ad: always loaded; Show plays it to the end, rewards, closes and loads the next.</summary>
	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public bool IsLoaded() { return true; }
		public void Show()
		{
			Debug.Log("AdMob: rewarded video shown, watched to the end");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}
	}
}
