// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms, .GameCenter):
// a local player signs in at once; reported scores and achievement progress are kept in memory
// (Local.ReportedScores, Local.Achievements); native screens are not shown (a log line).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;
		public static ISocialPlatform Active { get { return active ?? (active = new Local()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
		public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
		internal static void Clear() { active = null; Local.Clear(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today, Week, AllTime }
	public interface IUserProfile { string userName { get; } string id { get; } Texture2D image { get; } }
	public interface ILocalUser : IUserProfile { void Authenticate(Action<bool> callback); bool authenticated { get; } }
	public interface IScore { string leaderboardID { get; } long value { get; } string formattedValue { get; } string userID { get; } int rank { get; } DateTime date { get; } }
	public interface ILeaderboard { string id { get; set; } TimeScope timeScope { get; set; } void LoadScores(Action<bool> callback); IScore[] scores { get; } }
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string id, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		ILeaderboard CreateLeaderboard();
	}

	public class LocalUser : ILocalUser
	{
		public string userName { get; internal set; } = "Player";
		public string id { get; internal set; } = "local-player";
		public Texture2D image { get { return null; } }
		public bool authenticated { get; internal set; }
		public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
	}

	public class Score : IScore
	{
		public string leaderboardID { get; internal set; }
		public long value { get; internal set; }
		public string formattedValue { get { return value.ToString(); } }
		public string userID { get; internal set; }
		public int rank { get; internal set; }
		public DateTime date { get; internal set; }
	}

	public class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public TimeScope timeScope { get; set; } = TimeScope.AllTime;
		public IScore[] scores { get; private set; } = new IScore[0];
		/// <summary>
		/// LoadScores ignores timeScope and ranks every score reported this run, unlike Unity,
		/// whose leaderboards load only the scores inside the chosen time scope.
		/// </summary>
		public void LoadScores(Action<bool> callback) { scores = Local.Ranked(id); callback?.Invoke(true); }
	}

	/// <summary>The in-memory platform: what the player reported this run, readable by tests.</summary>
	public class Local : ISocialPlatform
	{
		public static readonly List<IScore> ReportedScores = new List<IScore>();
		/// <summary>Achievement id to the highest progress (percent) reported.</summary>
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		LocalUser user;
		public ILocalUser localUser { get { return user ?? (user = NewUser()); } }
		protected virtual LocalUser NewUser() { return new LocalUser(); }
		bool SignedIn(Action<bool> callback)
		{
			if (localUser.authenticated) return true;
			Debug.Log("Social: not signed in");
			callback?.Invoke(false);
			return false;
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!SignedIn(callback)) return;
			ReportedScores.Add(new Score { leaderboardID = board, value = score, userID = localUser.id, date = DateTime.Now });
			callback?.Invoke(true);
		}
		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (!SignedIn(callback)) return;
			double old;
			Achievements[id] = Achievements.TryGetValue(id, out old) ? Math.Max(old, progress) : progress;
			callback?.Invoke(true);
		}
		public void ShowAchievementsUI() { Debug.Log("Social: achievements screen (native, not shown)"); }
		public void ShowLeaderboardUI() { Debug.Log("Social: leaderboard screen (native, not shown)"); }
		public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
		protected void SignOut() { if (user != null) user.authenticated = false; }

		/// <summary>Each user's best score on the board, highest first, ranked from 1.</summary>
		internal static IScore[] Ranked(string board)
		{
			int rank = 0;
			return ReportedScores.Where(s => s.leaderboardID == board).GroupBy(s => s.userID).Select(g => g.OrderByDescending(s => s.value).First())
				.OrderByDescending(s => s.value).Select(s => (IScore)new Score { leaderboardID = board, value = s.value, userID = s.userID, date = s.date, rank = ++rank }).ToArray();
		}
		internal static void Clear() { ReportedScores.Clear(); Achievements.Clear(); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>
	/// GameCenterPlatform adds nothing to Local here, so it signs in at once and keeps scores in
	/// memory, unlike Unity's, which goes through Game Center.
	/// </summary>
	public class GameCenterPlatform : Local { }
}
