/*
 * Player statistics API: loadPlayerStats takes a GoogleApiClient and a bool, and returns a
 * PendingResult that wraps the load-player-stats result object.
 */
namespace Com.Google.Android.Gms.Games.Stats {
	using Com.Google.Android.Gms.Common.Api;

	public interface Stats {

		Com.Google.Android.Gms.Common.Api.PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
