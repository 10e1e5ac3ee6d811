/*
 * An API result that exposes its Status through getStatus; ResultCallback and the player-stats
 * result build on it.
 */
namespace Com.Google.Android.Gms.Common.Api {

	public interface Result {

		Com.Google.Android.Gms.Common.Api.Status getStatus();

	}
}
