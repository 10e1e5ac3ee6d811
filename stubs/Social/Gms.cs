// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms.*) that
// src/Com's interfaces name and do not define: plain shapes, nothing behind them.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class GoogleApiClient { }
	public abstract class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats { }
	public class Stats_LoadPlayerStatsResultObject { }
}
