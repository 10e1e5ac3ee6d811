/*
 * Receives a finished result through onResult; the constraint limits R to Result types, so
 * getStatus is always available.
 */
namespace Com.Google.Android.Gms.Common.Api {
	using Com.Google.Android.Gms.Common.Api;

	public interface ResultCallback<R> where R : Result{

		void onResult(R arg_Result_1);
	}
}
