namespace GooglePlayGames.BasicApi {
	/// <summary> What leaderboard collection this leaderboard is for. See Collection for more information.
	/// </summary>
	public enum LeaderboardCollection {
		// The publicly viewable leaderboard.  The player's friends are highlighted, though.
		Public = 1,
		// The social leaderboard which only contains the player and their friends.  Some implementations
		// (Ex. iOS) do not have a social leaderboard and will return scores for all players.
		Social = 2
	}
}
