/*
 * Heyzap-based ad front end reached through the static Instance set in Awake. Calls check
 * heyzapObject.isInit, and banner and interstitial calls also skip players who bought ad removal
 * or a subscription. Rewarded video has two routes: ViewVideo presses the AdManager object's
 * incentivized button and listens on both the network and display listeners, while FetchVideo
 * fetches the Rewarded tag and, once available, ShowVideo displays it and pre-fetches again
 * afterward. Callbacks receive true only on a completed incentivized result.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Security.Cryptography.X509Certificates;
using Heyzap;

public class ADManager2 : MonoBehaviour
{
	public static ADManager2 Instance;
	private bool isInit = false;
	private const string IOS_UnityAdsID = "2672598";
	private const string AOS_UnityAdsID = "2672597";

	public AdManager heyzapObject;
	public Text txtResult;

	private bool availableBanner;
	private bool availableIterstitial;
	private bool availableVideo;

	private bool isPreFetch = false;
	private bool isFetchWait = false;

	// VIDEO

	private Action<bool> OnVideoFinished = delegate (bool a) { };

	string _REWARDED_ = "Rewarded";

	bool isFirstAds = true;

	public ADManager2()
	{
	}

	public void Init_Admob()
	{
		if (heyzapObject.isInit)
		{
			isFirstAds = true;
		}
	}

	public void ViewBanner()
	{
		if (DataManager.GetData.commonInfo.GetPurchasedNoAds())
			return;

		if (DataManager.GetData.commonInfo.GetPurcahsedSubscript())
			return;

		if (!heyzapObject.isInit)
		{
			return;
		}

		// Selects the banner format and bottom position on the AdManager object before pressing
		// its show button.
		heyzapObject.BannerSelected(true);
		heyzapObject.BannerPositionBottom(true);
		heyzapObject.ShowButton();
	}

	public void CloseBanner()
	{

		if (!heyzapObject.isInit)
			return;

		// Closing skips the purchase checks, so a banner shown earlier can still be hidden.
		heyzapObject.BannerSelected(true);
		heyzapObject.HideButton();
	}

	public void ViewInterstitail()
	{
		if (DataManager.GetData.commonInfo.GetPurchasedNoAds())
			return;

		if (DataManager.GetData.commonInfo.GetPurcahsedSubscript())
			return;

		if (!heyzapObject.isInit)
		{
			return;
		}

		DebugPanel.Log("#### Interstitail");
		// Shows the interstitial for the default tag, the same tag PreInterstitial fetches.
		HZInterstitialAd.ShowWithOptions(new HZShowOptions { Tag = "default" });
	}

	public void PreInterstitial()
	{
		if (!heyzapObject.isInit)
		{
			return;
		}

		HZInterstitialAd.Fetch("default");
	}

	public void PreFetchVideo()
	{
		if (!heyzapObject.isInit)
		{
			return;
		}
		// ShowVideo clears isPreFetch after each result before calling this again.
		if (isPreFetch)
		{
			return;
		}

		heyzapObject.IncentivizedSelected(true);
		heyzapObject.FetchButton();
	}
	public void ShowVideo(Action<bool> callback)
	{
		DebugPanel.Log("## IncentivizedAd SHOW");

		HZIncentivizedAd.SetDisplayListener((adState, adTag)=>{
			DebugPanel.Log("@@ show : {0}", adState);

			// After either result the callback runs, then another video is pre-fetched so the next
			// request can show at once.
			if (adState == "incentivized_result_complete")
			{
				callback(true);
								isPreFetch = false;
				PreFetchVideo();	
			}
			if (adState == "incentivized_result_incomplete")
			{
				callback(false);
								isPreFetch = false;
				PreFetchVideo();	
			}
		});
		HZIncentivizedAd.ShowWithOptions(new HZIncentivizedShowOptions { Tag = _REWARDED_, IncentivizedInfo="test app incentivized info!" });
	}

	public void FetchVideo(Action<bool> callback)
	{
		DebugPanel.Log("## IncentivizedAd REFETCH");
		HZIncentivizedAd.SetDisplayListener((adState, adTag) =>
			{
				DebugPanel.Log("@@ refetch : {0}", adState);

				// Matches by substring, so any state containing available hands the same callback
				// to ShowVideo; a failed fetch shows the cp_notenoughAds tooltip instead and the
				// callback is not called.
				if (adState.Contains("available"))
				{
					isFetchWait = false;
					ShowVideo(callback);
				}
				if (adState.Contains("fetch_failed"))
				{
					isFetchWait = false;
					NJUtil.SendGameEvent(GameEventType.BigTooltip, null, "cp_notenoughAds");
				}
			});
		// isFetchWait stays true until the listener sees an available or fetch_failed state.
		isFetchWait = true;
		HZIncentivizedAd.Fetch(_REWARDED_);
	}
	public void ViewVideo(Action<bool> callback)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// Unlike the listeners below, these early exits call callback with no null check, so
			// it must not be null.
			callback(false);
			return;
		}

		UIController.isUnityAds = true;

		// "callback" is called with false when the ad system is not initialized.
		if (!heyzapObject.isInit)
		{
			callback(false);
			return;
		}

		DebugPanel.Log("## IncentivizedAd SHOW");
		// Both listeners watch for the same two result messages and each nulls the shared captured
		// callback after calling it, so whichever fires first reports and the other finds null and
		// does nothing.
		HeyzapAds.SetNetworkCallbackListener((network, message) =>
			{
				DebugPanel.Log("@@ network : {0}", message);

				if (message == "incentivized_result_complete")
				{
					if (callback != null)
						callback(true);
					callback = null;
				}
				if (message == "incentivized_result_incomplete")
				{
					if (callback != null)
						callback(false);
					callback = null;
				}
			});
		
		HZIncentivizedAd.SetDisplayListener((adState, adTag)=>{
			DebugPanel.Log("@@ display : {0}", adState);

			if (adState == "incentivized_result_complete")
			{
				if (callback != null)
					callback(true);
				callback = null;
			}
			if (adState == "incentivized_result_incomplete")
			{
				if (callback != null)
					callback(false);
				callback = null;
			}
		});

		// Showing goes through the AdManager object's incentivized button rather than through
		// HZIncentivizedAd directly.
		heyzapObject.IncentivizedSelected(true);
		heyzapObject.ShowButton();
	}

	private void HandleShowResult(ShowResult result)
	{
		// Maps a Unity Ads result, with only Finished as true, and passes it to OnVideoFinished,
		// which starts as an empty delegate.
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

	public void ShowMessage(string msg)
	{
		if (txtResult != null)
		{
			txtResult.text = msg;
		}
	}

	/// <summary>
	/// Plays a video and writes the outcome into txtResult when that label is assigned.
	/// </summary>
	public void ViewVideoTest() {
		ViewVideo (show => {
			if (txtResult != null)
				txtResult.text = show ? "check show" : "failed";
		});
	}


	void Awake() {
		Instance = this;
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	}
}
