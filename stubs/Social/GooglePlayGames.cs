// Stand-in for the Google Play Games plugin (GooglePlayGames, .BasicApi, .BasicApi.Multiplayer,
// .BasicApi.SavedGame, .OurUtils, .Native.PInvoke): PlayGamesPlatform is the in-memory Social
// platform with a local player. Types src/GooglePlayGames defines itself are not defined here.
using System;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;
		public static bool DebugLogEnabled { get; set; }
		public PlayGamesClientConfiguration Configuration { get; private set; }
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		/// <summary>The first configuration stays: a second call keeps the instance (and its signed-in player).</summary>
		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			if (instance == null) instance = new PlayGamesPlatform { Configuration = config };
		}
		public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }
		protected override LocalUser NewUser() { return new PlayGamesLocalUser(); }
		public bool IsAuthenticated() { return localUser.authenticated; }
		public new void SignOut() { base.SignOut(); }
		public string GetUserId() { return IsAuthenticated() ? localUser.id : "0"; }
		public string GetUserEmail() { return ((PlayGamesLocalUser)localUser).Email; }
		public string GetUserImageUrl() { return null; }
		public string GetServerAuthCode() { return null; }
		/// <summary>start and collection are src's own BasicApi enums (LeaderboardStart, LeaderboardCollection), taken as Enum here.</summary>
		public void LoadScores(string leaderboardId, Enum start, int rowCount, Enum collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			var ranked = Ranked(leaderboardId);
			callback?.Invoke(new LeaderboardScoreData { Id = leaderboardId, Valid = IsAuthenticated(), PlayerScore = ranked.FirstOrDefault(s => s.userID == localUser.id) });
		}
		internal static void Clear() { instance = null; }
	}

	public class PlayGamesLocalUser : LocalUser { public string Email { get { return authenticated ? "" : null; } } }
	public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder { public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); } }
	}
	public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }
	public class LeaderboardScoreData
	{
		public bool Valid { get; internal set; }
		public string Id { get; internal set; }
		/// <summary>The local player's best score and rank; null when the player has none on the board.</summary>
		public IScore PlayerScore { get; internal set; }
	}
	public enum CommonStatusCodes { Success, SignInRequired, NetworkError, InternalError }
	public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
	public class TurnBasedMatch { }
}

// Only the namespaces are named by src (a using each).
namespace GooglePlayGames.BasicApi.SavedGame { class _NS { } }
namespace GooglePlayGames.OurUtils { class _NS { } }

namespace GooglePlayGames.Native.PInvoke
{
	public abstract class PlatformConfiguration { }
}
