// Stand-in for the Facebook SDK (Facebook.Unity): init and login succeed for a local user;
// app activations are counted and logged app events kept in FB.LoggedEvents.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// Ready allows ActivateApp, login and LogAppEvent only after Init. Before Init it logs an
	/// error and the call does nothing. Clear resets all of this static state so that each test
	/// starts fresh.
	/// </summary>
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public interface IResult { string Error { get; } bool Cancelled { get; } }
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class FB
	{
		class LoginResult : ILoginResult { public string Error { get; set; } public bool Cancelled { get; set; } public AccessToken AccessToken { get; set; } }
		/// <summary>Names of the events given to LogAppEvent, newest last.</summary>
		public static readonly List<string> LoggedEvents = new List<string>();
		public static int Activations { get; private set; }
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
		public static void Init(InitDelegate onInitComplete = null) { IsInitialized = true; onInitComplete?.Invoke(); }
		public static void ActivateApp() { if (Ready()) Activations++; }
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (!Ready()) return;
			AccessToken.CurrentAccessToken = new AccessToken { TokenString = "local-token", UserId = "local-user", Permissions = (permissions ?? new string[0]).ToList() };
			callback?.Invoke(new LoginResult { AccessToken = AccessToken.CurrentAccessToken });
		}
		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			if (Ready()) LoggedEvents.Add(logEvent);
		}
		static bool Ready() { if (!IsInitialized) Debug.LogError("Facebook: FB.Init() has not been called"); return IsInitialized; }
		internal static void Clear() { LoggedEvents.Clear(); Activations = 0; IsInitialized = false; AccessToken.CurrentAccessToken = null; }
	}
}
