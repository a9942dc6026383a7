/*
 * Wraps the Java class Games$BaseGamesApiMethodImpl for C#. One constructor adopts an existing
 * native pointer, and the other creates a new Java instance from a GoogleApiClient.
 */
using System;

namespace Com.Google.Android.Gms.Games {
	public class Games_BaseGamesApiMethodImpl<R> : global::Google.Developers.JavaObjWrapper where R: global::Com.Google.Android.Gms.Common.Api.Result {
		const string CLASS_NAME = "com/google/android/gms/games/Games$BaseGamesApiMethodImpl";

		public Games_BaseGamesApiMethodImpl (IntPtr ptr) : base (ptr)
		{
		}
		public Games_BaseGamesApiMethodImpl (global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1) {
			CreateInstance (CLASS_NAME, new [] { arg_GoogleApiClient_1 });
		}
	}
}
