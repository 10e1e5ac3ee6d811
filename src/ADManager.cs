/*
 * Singleton that survives scene loads and fronts ads: Unity Ads for rewarded video, AdmobManager
 * for banners and interstitials. Banner and interstitial requests go through only when
 * isInit_ADMob is set and the player owns neither ad removal nor a subscription. ViewVideo stores
 * the caller's callback, shows the rewardedVideo placement when ready and reports through
 * HandleShowResult whether it was watched to the end.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class ADManager : MonoSingleton<ADManager>
{
	private bool isInit_ADMob = false;

	private const string IOS_UnityAdsID = "2672598";
	private const string AOS_UnityAdsID = "2672597";

	// VIDEO

	private Action<bool> OnVideoFinished = delegate (bool a) { };

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Init_Admob()
	{
		if (isInit_ADMob)
		{
			return;
		}

		string gameID = (Application.platform == RuntimePlatform.IPhonePlayer) ? IOS_UnityAdsID : AOS_UnityAdsID;
		// The second argument turns on Unity Ads test mode, for development builds only.
		Advertisement.Initialize(gameID, Debug.isDebugBuild);
		AdmobManager.Instance.Init();
		isInit_ADMob = true;
	}

	public void ViewBanner()
	{
		if (!isInit_ADMob)
			return;

		if (DataManager.GetData.commonInfo.GetPurchasedNoAds())
		{
			return;
		}

		if (DataManager.GetData.commonInfo.GetPurcahsedSubscript())
			return;

		AdmobManager.Instance.ShowBanner();
	}

	public void CloseBanner()
	{
		if (!isInit_ADMob)
			return;

		// Hiding skips the purchase checks, so an initialized banner can always be closed.
		AdmobManager.Instance.HideBanner();
	}

	public void ViewInterstitail()
	{
		if (!isInit_ADMob)
		{
			return;
		}

		if (DataManager.GetData.commonInfo.GetPurchasedNoAds())
		{
			return;
		}

		if (DataManager.GetData.commonInfo.GetPurcahsedSubscript())
		{
			return;
		}

		AdmobManager.Instance.ShowInterstitial();
	}

	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
	}

	public void HandleOnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
	}

	public void HandleOnAdOpened(object sender, EventArgs args)
	{
	}

	public void HandleOnAdClosed(object sender, EventArgs args)
	{
	}

	public void HandleOnAdLeftApplication(object sender, EventArgs args)
	{
	}

	// Interstitial

	public void HandleOnAdLoaded_Interstitial(object sender, EventArgs args)
	{
	}

	public void HandleOnAdFailedToLoad_Interstitial(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
	}

	public void HandleOnAdOpened_Interstitial(object sender, EventArgs args)
	{
	}

	public void HandleOnAdClosed_Interstitial(object sender, EventArgs args)
	{
	}

	public void HandleOnAdLeftApplication_Interstitial(object sender, EventArgs args)
	{
	}

	//VIDEO

	public void ViewVideo(Action<bool> callback)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// With no network the callback gets false at once and nothing is stored.
			if (callback != null)
				callback.Invoke(false);
			return;
		}

		UIController.isUnityAds = true;
		// Replaces any earlier callback, so only the latest caller hears the result.
		OnVideoFinished = callback;
		// If the placement is not ready, nothing is shown and the stored callback gets false.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			UIController.isUnityAds = false;
			HandleShowResult(ShowResult.Failed);
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		// Only Finished counts as watched; Skipped and Failed both report false.
		bool show = false;
		switch (result)
		{
			case ShowResult.Finished:
				show = true;
				break;

			case ShowResult.Skipped:
				show = false;
				break;

			case ShowResult.Failed:
				show = false;
				break;
		}

		if (OnVideoFinished != null)
		{
			OnVideoFinished(show);
		}
	}
}
