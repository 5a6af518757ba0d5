/*
 * Sets up analytics logging. It logs the app and device details and passes them to the web client,
 * then initializes the EventLogger singleton with a log folder under the persistent data path and
 * the device's unique identifier. After that it turns on sending on pause and starts or resumes a
 * session, so logger Init comes before the calls that use it.
 */
using System;
using Seltalio.Common.Backend;
using UnityEngine;

namespace Scripts.Analytics
{
	/// <summary>
	/// Configures the Seltalio web client and file-backed event logger with device and app details.
	/// Call this before any event is logged.
	/// </summary>
	public class SeltalioLoggerHelper
	{
		private const string SELTALIO_APP_IDENTIFIER = "racers";

		private const string LOGGING_SERVICE_BASE_URL = "http://racers-logger.example/";

		public static void SetupSeltalioLogger()
		{
			var appId = SELTALIO_APP_IDENTIFIER;
			var appVersion = Application.version;
			var deviceCountry = "TODO";
			var osId = OsString;
			var platformId = "android";
			// The Android SDK level as text, e.g. API level 30 becomes "30".
			var osVersion = "" + GetAndroidSDKLevel();
			var deviceModel = SystemInfo.deviceModel;
			var deviceLanguage = Application.systemLanguage.ToString();
			// Hours keeps only the whole hours of the current offset, so a zone at UTC+5:30
			// reports 5; using DateTime.Now means any daylight saving in effect at that moment
			// counts.
			var deviceTimeZone = ( float )TimeZone.CurrentTimeZone.GetUtcOffset( DateTime.Now ).Hours;

			Debug.Log( "Initializing Analytics" );
			Debug.Log( "-appId- " + appId );
			Debug.Log( "-appVersion- " + appVersion );
			Debug.Log( "-platformId- " + platformId );
			Debug.Log( "-deviceModel- " + deviceModel );
			Debug.Log( "-osId- " + osId );
			Debug.Log( "-osVersion- " + osVersion );
			Debug.Log( "-deviceLanguage- " + deviceLanguage );
			Debug.Log( "-deviceCountry- " + deviceCountry );
			Debug.Log( "-deviceTimeZone- " + deviceTimeZone );

			SeltalioWebClient.InitWithClientInfo(
				appId: appId,
				appVersion: appVersion,
				platformId: platformId,
				deviceModel: deviceModel,
				osId: osId,
				osVersion: osVersion,
				deviceLanguage: deviceLanguage,
				deviceCountry: deviceCountry,
				deviceTimeZone: deviceTimeZone
			);

			string clientId = SystemInfo.deviceUniqueIdentifier;

			string path = Application.persistentDataPath;
			// Events are stored in an eventlog folder under persistent storage; a null path is
			// passed on as a null folder.
			var logDir = path == null ? null : System.IO.Path.Combine( path, "eventlog" );

			Uri baseUri = new Uri( LOGGING_SERVICE_BASE_URL );

			EventLogger.instance.Init(
				baseUri: baseUri,
				dataFolder: logDir,
				deviceId: clientId,
				maximumSessionPauseInSeconds: 5 * 60, /* 5 minutes */
				maximumDataAgeInSeconds: 4 * 7 * 24 * 60 * 60, /* 4 weeks */
				logIndexName: null
			);

			EventLogger.instance.SendOnPause( true, 3f, 2f );
			EventLogger.instance.StartOrResumeSession();
		}

		private static int GetAndroidSDKLevel()
		{
			// The using block disposes the Java class handle; AndroidJavaClass needs the Android
			// runtime.
			using( var version = new AndroidJavaClass( "android.os.Build$VERSION" ) )
			{
				return version.GetStatic<int>( "SDK_INT" );
			}
		}

		public static string OsString
		{
			get { return "android"; }
		}
	}
}
