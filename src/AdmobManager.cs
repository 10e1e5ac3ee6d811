/*
 * Wraps the mobile ads SDK in a singleton that is created on first access and owns one bottom
 * banner and one interstitial. Init must run first. It picks the ad unit IDs for the running
 * platform, loads a banner and hides it, and creates and loads the interstitial. It also requests
 * a fresh interstitial each time the shown one closes. Each show, hide and loaded-check method
 * tests isInit and returns early, or returns false, until Init has run.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class AdmobManager
{
	#region Define
	/// <summary>
	/// Backing field for Instance; nothing here ever clears it.
	/// </summary>
	private static AdmobManager instance;

	private const string ANDROID_ADMOB_APPID = "ca-app-pub-3940256099942544~3347511713";    //test
	private const string ANDROID_ADMOB_BANNER = "ca-app-pub-3940256099942544/6300978111";   //test
	private const string ANDROID_ADMOB_INTERSTITIAL = "ca-app-pub-3940256099942544/1033173712"; //test

	private const string IOS_ADMOB_APPID = "YOUR_IOS_ADMOB_APPID";
	private const string IOS_ADMOB_BANNER = "YOUR_IOS_ADMOB_BANNER_ID";
	private const string IOS_ADMOB_INTERSTITIAL = "YOUR_IOS_ADMOB_INTERSTITIAL_ID";
	#endregion

	#region Variable
	/// <summary>
	/// Set only by Init; the other methods test it so that they never touch banner or interstitial
	/// while those are still null.
	/// </summary>
	private bool isInit = false;

	private BannerView banner;
	private BannerView big_banner;
	private InterstitialAd interstitial;

	private string bannerID;
	private string interstitialID;

	private UnityAction<string> actionMessage;
	private Action interstitailClosedCallBack;
	#endregion

	#region Constructor
	public AdmobManager()
	{

	}

	/// <summary>
	/// The constructor does no work, so getting the instance does not load any ads; Init still has
	/// to be called.
	/// </summary>
	public static AdmobManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AdmobManager();
			}
			return instance;
		}
	}

	//어드레스 인스턴스 만들기
	private AdRequest adRequest
	{
		// Builds a new request on every read, so each load call gets its own request object.
		get
		{
			return new AdRequest.Builder().Build();
		}
	}

	#endregion

	#region Set Func
	public void SetMessageAction(UnityAction<string> actionMessage)
	{
		this.actionMessage = actionMessage;
	}

	#endregion

	#region Public Func
	//초기설정과 어드레스교체 및 로드
	public void Init()
	{
		isInit = true;

		// The Android IDs are the default. SetAdID replaces them only on Android or iPhone
		// players, so the editor and other platforms keep these values.
		bannerID = ANDROID_ADMOB_BANNER;
		interstitialID = ANDROID_ADMOB_INTERSTITIAL;

		SetAdID();

		//배너 설정
		banner = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);
		banner.LoadAd(adRequest);
		// The banner is requested now but hidden at once, so it appears only when ShowBanner is
		// called.
		banner.Hide();

		//전면광고 설정
		interstitial = new InterstitialAd(interstitialID);
		// isInit was already set at the top of Init, so this first load passes the guard in
		// LoadInterstitial.
		LoadInterstitial();

		// Each close triggers a new load, so a later ShowInterstitial has an ad ready once
		// IsInterstitialLoaded turns true again.
		interstitial.OnAdClosed += (object sender, EventArgs args) =>
		{
			LoadInterstitial();
		};
	}

	void SetAdID()
	{
		//플랫폼에 따른 어드레스 교체
		if (Application.platform == RuntimePlatform.Android)
		{
			bannerID = ANDROID_ADMOB_BANNER;
			interstitialID = ANDROID_ADMOB_INTERSTITIAL;

		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			bannerID = IOS_ADMOB_BANNER;
			interstitialID = IOS_ADMOB_INTERSTITIAL;
		}
	}

	/// <summary>
	/// Reports each reward-video event to the callback as a fixed text. actionMessage is read when
	/// the event fires, so a callback set later through SetMessageAction still receives the
	/// messages. In the editor no handlers are attached.
	/// </summary>
	void SetRewardEvent()
	{
		//테스트에는 이벤트 제외
		if (Application.isEditor)
		{
			return;
		}

		//광고가 로드되었을 때.
		RewardBasedVideoAd.Instance.OnAdLoaded += (object sender, EventArgs args) =>
		{
			if (actionMessage != null)
				actionMessage("Reward OnAdLoaded");
		};

		RewardBasedVideoAd.Instance.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
		{
			if (actionMessage != null)
				actionMessage("Reward OnAdFailedToLoad = " + args.Message);
		};

		//광고가 열렸을 떐.
		RewardBasedVideoAd.Instance.OnAdOpening += (object sender, EventArgs args) =>
		{
			if (actionMessage != null)
				actionMessage("Reward OnAdOpening");
		};

		//광고가 시작됬을 때.
		RewardBasedVideoAd.Instance.OnAdStarted += (object sender, EventArgs args) =>
		{
			if (actionMessage != null)
				actionMessage("Reward OnAdStarted");
		};

		//보상 광고 보기 성공 시 호출
		RewardBasedVideoAd.Instance.OnAdRewarded += (object sender, Reward args) =>
		{
			if (actionMessage != null)
				actionMessage("Reward OnAdRewarded");
		};

		//광고가 닫혔을 때.
		RewardBasedVideoAd.Instance.OnAdClosed += (object sender, EventArgs args) =>
		{
			if (actionMessage != null)
				actionMessage("Reward OnAdClosed");
		};

		//광고를 눌러 앱을 떠날 때.
		RewardBasedVideoAd.Instance.OnAdLeavingApplication += (object sender, EventArgs args) =>
		{
			if (actionMessage != null)
				actionMessage("Reward OnAdLeavingApplication");
		};
	}

	//전면광고 로드
	void LoadInterstitial()
	{
		if (!isInit)
			return;

		interstitial.LoadAd(adRequest);
	}
	#endregion

	#region Banner Func
	public void ShowBanner()
	{
		if (!isInit)
			return;

		banner.Show();
	}

	public void HideBanner()
	{
		if (!isInit)
			return;

		banner.Hide();
	}
	
	public void ShowBicBanner()
	{
		if (!isInit)
			return;

		if (Application.isEditor)
			return;
	}

	public void HideBicBanner()
	{
		if (!isInit)
			return;

		if (Application.isEditor)
			return;
	}

	#endregion

	#region Interstitial Func
	//광고보여주기
	public void ShowInterstitial()
	{
		if (!isInit)
			return;

		interstitial.Show();
	}

	//광고체크
	public bool IsInterstitialLoaded()
	{
		if (!isInit)
			return false;

		// Before Init this returns false instead of touching a null interstitial.
		return interstitial.IsLoaded();
	}
	#endregion

	#region Reward Func
	public bool isRewardLoaded()
	{
		if (!isInit)
			return false;

		// The editor is ruled out before the reward singleton is touched, just as SetRewardEvent
		// skips it there.
		if (Application.isEditor)
			return false;

		return RewardBasedVideoAd.Instance.IsLoaded();
	}

	public void ShowReward()
	{
		if (!isInit)
			return;
	}

	#endregion
}
