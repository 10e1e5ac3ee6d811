// Stand-in for the Heyzap SDK's example AdManager script (a scene object with ad-type toggles and
// show/hide/fetch buttons) that ADManager2 drives; it starts the SDK when it wakes.
using Heyzap;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	enum AdType { Interstitial, Incentivized, Banner }
	AdType selected;
	string bannerPosition = HZBannerShowOptions.POSITION_TOP;
	const string adTag = "default";
	public bool isInit { get; private set; }

	void Awake() { isInit = true; Debug.Log("Heyzap: started"); }

	public void IncentivizedSelected(bool check) { if (check) selected = AdType.Incentivized; }
	public void BannerSelected(bool check) { if (check) selected = AdType.Banner; }
	public void BannerPositionBottom(bool check) { if (check) bannerPosition = HZBannerShowOptions.POSITION_BOTTOM; }

	public void ShowButton()
	{
		switch (selected)
		{
			case AdType.Interstitial: HZInterstitialAd.ShowWithOptions(new HZShowOptions { Tag = adTag }); break;
			case AdType.Incentivized: HZIncentivizedAd.ShowWithOptions(new HZIncentivizedShowOptions { Tag = adTag }); break;
			case AdType.Banner: HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Tag = adTag, Position = bannerPosition }); break;
		}
	}
	public void HideButton() { if (selected == AdType.Banner) HZBannerAd.Hide(); }
	public void FetchButton()
	{
		if (selected == AdType.Interstitial) HZInterstitialAd.Fetch(adTag);
		else if (selected == AdType.Incentivized) HZIncentivizedAd.Fetch(adTag);
	}
}
