// Stand-in for UnityEngine.Networking (UnityWebRequest and its download handlers) and Unity's asset
// bundles and cache: there is no network, so every request completes at once with a network
// error ("no network") and no asset bundle is ever loaded.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public string[] GetAllAssetNames() { return new string[0]; }
		public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { isDone = true }; }
	}
	public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
	public static class Caching { public static bool ready { get { return true; } } }
}

namespace UnityEngine.Networking
{
	public class DownloadHandler { public virtual string text { get { return null; } } }
	public class DownloadHandlerAssetBundle : DownloadHandler { public AssetBundle assetBundle { get { return null; } } }

	public class UnityWebRequest : IDisposable
	{
		public string url { get; private set; }
		public DownloadHandler downloadHandler { get; private set; }
		public bool isDone { get; private set; }
		public bool isNetworkError { get { return isDone; } }
		public bool isHttpError { get { return false; } }
		public string error { get { return isDone ? "no network" : null; } }
		internal UnityWebRequest(string url, DownloadHandler handler) { this.url = url; downloadHandler = handler; }
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, new DownloadHandler()); }
		public AsyncOperation Send() { isDone = true; Debug.Log("UnityWebRequest " + url + ": no network"); return new AsyncOperation { isDone = true }; }
		public void Dispose() { }
	}
	public static class UnityWebRequestAssetBundle
	{
		public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) { return new UnityWebRequest(uri, new DownloadHandlerAssetBundle()); }
	}
}
