/*
 * A Result that also carries PlayerStats, so one object gives callers both the status and the
 * stats.
 */
namespace Com.Google.Android.Gms.Games.Stats {
	using Com.Google.Android.Gms.Common.Api;

	public interface Stats_LoadPlayerStatsResult : Result {

		Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
	}
}
