/*
 * Reads the advertising ID and the ad tracking flag from native code linked into the iOS player.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Pelsara.Pangaea.iOS
{
	public class AdSupportWrapper
	{
		[DllImport("__Internal", EntryPoint = "_GetAdId")]
		private static extern string _GetAdId ();

		[DllImport("__Internal", EntryPoint = "_IsAdTrackingEnabled")]
		private static extern bool _IsAdTrackingEnabled ();

		public static bool IsAdTrackingEnabled()
		{
			// The platform check keeps other platforms from reaching the native entry points. On
			// any platform except the iPhone player, both methods throw NotImplementedException.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				return _IsAdTrackingEnabled ();

			throw new NotImplementedException();
		}

		public static string GetAdId()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				return _GetAdId ();

			throw new NotImplementedException();
		}
	}
}
