// Stand-in for the Heyzap ads SDK (namespace Heyzap): every ad is available at once; showing an
// incentivized ad plays it to the end and reports "show", "incentivized_result_complete", "hide"
// to the display listener and the network callback listener, at once on the caller's thread.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public delegate void NetworkCallbackListener(string network, string callback);
		static NetworkCallbackListener networkListener;
		public static void SetNetworkCallbackListener(NetworkCallbackListener listener) { networkListener = listener; }
		internal static void Network(string callback) { var l = networkListener; if (l != null) l("heyzap", callback); }
	}

	public class HZShowOptions { public string Tag { get; set; } = "default"; }
	public class HZIncentivizedShowOptions : HZShowOptions { public string IncentivizedInfo { get; set; } }
	public class HZBannerShowOptions : HZShowOptions
	{
		public const string POSITION_TOP = "top", POSITION_BOTTOM = "bottom";
		public string Position { get; set; } = POSITION_BOTTOM;
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static AdDisplayListener listener;
		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
		static void Report(string state, string tag) { var l = listener; if (l != null) l(state, tag); HeyzapAds.Network(state); }
		public static void Fetch(string tag) { Report("available", tag); }
		public static void ShowWithOptions(HZIncentivizedShowOptions options)
		{
			var tag = options != null ? options.Tag : "default";
			Debug.Log("Heyzap: incentivized ad shown (" + tag + "), watched to the end");
			Report("show", tag);
			Report("incentivized_result_complete", tag);
			Report("hide", tag);
		}
	}

	public static class HZInterstitialAd
	{
		public static void Fetch(string tag) { }
		public static void ShowWithOptions(HZShowOptions options)
		{
			Debug.Log("Heyzap: interstitial shown (" + (options != null ? options.Tag : "default") + ")");
			HeyzapAds.Network("show");
			HeyzapAds.Network("hide");
		}
	}

	public static class HZBannerAd
	{
		public static void ShowWithOptions(HZBannerShowOptions options) { Debug.Log("Heyzap: banner shown at " + options.Position); }
		public static void Hide() { Debug.Log("Heyzap: banner hidden"); }
	}
}
