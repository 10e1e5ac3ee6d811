/*
 * Wraps the Google Mobile Ads plugin for a bottom banner, an interstitial and rewarded video ads,
 * reachable through a lazily created shared instance or a directly constructed one. Init must run
 * first: it creates and loads the banner and interstitial, and every show, hide or load call on
 * them dereferences those fields. Rewarded video goes through the plugin's single
 * RewardBasedVideoAd instance, and SetRewardEvent forwards its events as text to whatever action
 * SetMessageAction stored. Each ad request is built fresh from an empty builder.
 */
using System;
using UnityEngine;
using UnityEngine.Events;         // UnityEvent 

using GoogleMobileAds.Api;

public class AdmobManagerTest
{

    private static AdmobManagerTest instance = null;

    private const string ANDROID_ADMOB_APPID = "ca-app-pub-3940256099942544~3347511713";
    private const string ANDROID_ADMOB_BANNER = "ca-app-pub-3940256099942544/6300978111";
    private const string ANDROID_ADMOB_INTERSTITIAL = "ca-app-pub-3940256099942544/1033173712";

    private const string IOS_ADMOB_APPID = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
    private const string IOS_ADMOB_BANNER = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    private const string IOS_ADMOB_INTERSTITIAL = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

    BannerView banner;
    BannerView big_banner;
    InterstitialAd interstitial;

    string bannerID;
    string interstitialID;

    /// <summary>
    /// Created on first access and reused afterwards; the constructor stays public, so other
    /// callers can still hold separate objects.
    /// </summary>
    public static AdmobManagerTest Instance
        {
        get
        {
            if( null == instance )
                instance = new AdmobManagerTest();

            return instance;
        }
    }

    UnityAction<string> actionMessage;
    Action interstitailClosedCallBack;

    /// <summary>
    /// Returns a new request on every read, so each load call sends its own default request.
    /// </summary>
    private AdRequest adRequest {
        get {
            return new AdRequest.Builder().Build();
        }
    }

    public void SetMessageAction(UnityAction<string> actionMessage)
        {
        this.actionMessage = actionMessage;
        }


    public void Init() {
        bannerID = ANDROID_ADMOB_BANNER;
        interstitialID = ANDROID_ADMOB_INTERSTITIAL;

        SetAdID();

        banner = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);
        banner.LoadAd(adRequest);

        // Hidden right after loading so the banner stays off screen until ShowBanner is called.
        banner.Hide();


        this.interstitial = new InterstitialAd(interstitialID);
        this.LoadInterstitial();

        // Reloading when the ad closes means a shown interstitial is replaced by a fresh one for
        // the next ShowInterstitial.
        this.interstitial.OnAdClosed += (object sender, EventArgs args) => {
            LoadInterstitial();
        };
    }

    /// <summary>
    /// Picks IDs by platform; any other platform, such as the editor, keeps the Android IDs Init
    /// set first.
    /// </summary>
    private void SetAdID()
        {

        if(Application.platform == RuntimePlatform.Android)
            {
            bannerID = ANDROID_ADMOB_BANNER;
            interstitialID = ANDROID_ADMOB_INTERSTITIAL;
            }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
            bannerID = IOS_ADMOB_BANNER;
            interstitialID = IOS_ADMOB_INTERSTITIAL;
            }

        }

    /// <summary>
    /// Returns at once in the editor. Each call adds another set of handlers, so calling it twice
    /// reports every event twice; the null checks let events arrive before SetMessageAction without
    /// failing.
    /// </summary>
    public void SetRewardEvent()
    {

        if(Application.isEditor)
            return;

        RewardBasedVideoAd.Instance.OnAdLoaded += (object sender, EventArgs args) => {
            if(null != actionMessage)
                actionMessage( "Reward OnAdLoaded" );
        };

        RewardBasedVideoAd.Instance.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) => {
            if(null != actionMessage)
                actionMessage( "Reward OnAdFailedToLoad = "+ args.Message );
        };

        RewardBasedVideoAd.Instance.OnAdOpening += (object sender, EventArgs args) => {
            if(null != actionMessage)
                actionMessage( "Reward OnAdOpening" );
        };

        RewardBasedVideoAd.Instance.OnAdStarted += (object sender, EventArgs args) => {
            if(null != actionMessage) 
                actionMessage( "Reward OnAdStarted" );
        };

        RewardBasedVideoAd.Instance.OnAdRewarded += (object sender, Reward args) => {
            if(null != actionMessage)
                actionMessage( "Reward OnAdRewarded" );
        };

        RewardBasedVideoAd.Instance.OnAdClosed += (object sender, EventArgs args) => {
            if(null != actionMessage)
                actionMessage( "Reward OnAdClosed" );
        };

        RewardBasedVideoAd.Instance.OnAdLeavingApplication += (object sender, EventArgs args) => {
            if(null != actionMessage)
                actionMessage( "Reward OnAdLeavingApplication" );
        };
    }


    public void LoadInterstitial() {
        this.interstitial.LoadAd(this.adRequest);
    }

    public void ShowBanner() {
        banner.Show();
    }

    public void HideBanner() {
        banner.Hide();
    }

    public void ShowBicBanner()
    {
        if(Application.isEditor)
            return;

    }

    public void HideBicBanner()
    {
        if(Application.isEditor || null == big_banner)
            return;

        big_banner.Hide();
    }

    public void ShowInterstitial() {
        this.interstitial.Show();
    }

    public bool IsInterstitialLoaded()
    {
        return this.interstitial.IsLoaded();
    }


    /// <summary>
    /// Always false in the editor, without touching the rewarded ad instance.
    /// </summary>
    public bool isRewardLoaded()
    {
        if(Application.isEditor)
            return false;

        return RewardBasedVideoAd.Instance.IsLoaded();
    }

    /// <summary>
    /// Shows nothing when no rewarded ad has loaded, so calling it early is silently ignored.
    /// </summary>
    public void ShowReward()
    {
        if(RewardBasedVideoAd.Instance.IsLoaded())
            {
            RewardBasedVideoAd.Instance.Show();
            }
    }


}
