/*
 * Start builds a private AdmobManagerTest, not the shared Instance, and routes its messages into
 * uiText; each public On method forwards straight to that object.
 */
using UnityEngine;

using UnityEngine.UI;

public class AdmobTester : MonoBehaviour {

    public AdmobManagerTest admob;
    public Text uiText;

    void Init()
    {
        admob = new AdmobManagerTest();
        admob.SetMessageAction(OnMessage);
    }

    void OnMessage(string msg)
    {
        uiText.text = msg;
    }

	/// <summary>
	/// Must be triggered before the banner and interstitial buttons, since those calls need the ads
	/// Init creates.
	/// </summary>
	public void OnInit()
    {
        admob.Init();
    }

    public void OnShowBanner()
    {
        admob.ShowBanner();
    }

    public void OnHideBanner()
    {
        admob.HideBanner();
    }

    public void OnLoadInterstitial()
    {
        admob.LoadInterstitial();
    }

    public void OnIsInterstitialLoaded()
    {
        OnMessage( "IsInterstitialLoaded " + admob.IsInterstitialLoaded() );
    }

    public void OnShowInterstitial()
    {
        admob.ShowInterstitial();
    }

    public void OnIsRewardLoaded()
    {
        OnMessage( "isRewardLoaded " + admob.isRewardLoaded() );
    }


    public void OnShowReward()
    {
        admob.ShowReward();
    }


    // Use this for initialization
    void Start ()
    {
        Init();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
