// Stand-in for Unity Ads (UnityEngine.Advertisements): placements are ready once initialised and
// Show reports ShowResult.Finished (watched to the end) at once on the caller's thread.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

	public static class Advertisement
	{
		static bool initialized;
		public static void Initialize(string gameId, bool testMode) { initialized = true; Debug.Log("Unity Ads: initialized " + gameId); }
		public static bool IsReady(string placementId) { return initialized; }
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Unity Ads: " + placementId + " shown, watched to the end");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
