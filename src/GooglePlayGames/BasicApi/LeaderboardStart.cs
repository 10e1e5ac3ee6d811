/*
 * Starting point for reading leaderboard scores. The values begin at 1, so
 * default(LeaderboardStart) is 0 and matches no member.
 */
namespace GooglePlayGames.BasicApi {
	/// <summary> At what place would you like to start reading scores for a leaderboard.
	/// </summary>
	public enum LeaderboardStart {

		TopScores = 1,

		PlayerCentered = 2
	}
}
