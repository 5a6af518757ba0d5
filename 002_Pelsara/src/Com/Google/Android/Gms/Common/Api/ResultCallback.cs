/*
 * Callback contract receiving one result of type R, which must implement Result.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
	public interface ResultCallback<R>
		where R : Result
	{
		void onResult(R result);
	}
}
