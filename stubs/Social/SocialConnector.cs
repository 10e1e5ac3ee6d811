// Stand-in for the SocialConnector plugin (the OS share sheet): each share is recorded, nothing opens.
using System.Collections.Generic;

namespace SocialConnector
{
	public static class SocialConnector
	{
		/// <summary>What each Share call was given, newest last: { text, url, imagePath }.</summary>
		public static readonly List<string[]> Shares = new List<string[]>();
		public static void Share(string text, string url, string imagePath)
		{
			Shares.Add(new[] { text, url, imagePath });
			UnityEngine.Debug.Log("SocialConnector.Share: " + text + " " + url + " " + imagePath);
		}
		internal static void Clear() { Shares.Clear(); }
	}
}
