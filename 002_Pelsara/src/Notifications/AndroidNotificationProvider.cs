/*
 * Schedules Android local notifications through Prime31's EtceteraAndroid. It keeps their IDs in
 * PlayerPrefs as compressed JSON written by FullSerializer, and that stored list lets
 * ClearAllNotifications cancel notifications scheduled in earlier runs.
 */
using FullSerializer;
using Prime31;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Notifications
{

	public class AndroidNotificationProvider : BaseNotificationProvider
	{

		const string PREFERENCE_KEY = "NotificationIDs";
		private readonly fsSerializer serializer = new fsSerializer();

		/// <summary>
		/// In-memory ID list. Saving always writes this list over the stored one, so scheduling
		/// before any load replaces the IDs stored earlier.
		/// </summary>
		List<int> notificationIds = new List<int>();


		public AndroidNotificationProvider()
		{

		}

		private void SaveNotificationIds(){
			fsData data;
			serializer.TrySerialize(notificationIds, out data);
			PlayerPrefs.SetString(PREFERENCE_KEY, fsJsonPrinter.CompressedJson(data));
		}

		private void LoadNotificationIds(){
			//reset values
			string json = PlayerPrefs.GetString(PREFERENCE_KEY, null);
			if (string.IsNullOrEmpty(json)) {
				notificationIds.Clear ();
				return;
			}

			serializer.TryDeserialize(fsJsonParser.Parse (json), ref notificationIds);
		}

		public override void ClearAllNotifications()
		{
			// Reloads first so IDs saved in earlier sessions are cancelled too, then empties the
			// list and saves it.
			LoadNotificationIds ();
			Debug.Log("ClearAllNotifications");
			foreach (var id in notificationIds) {
				Debug.Log("Clear notification id " + id);
				EtceteraAndroid.cancelNotification(id);
			}

			notificationIds.Clear ();
			SaveNotificationIds ();
		}

		public override void ScheduleLocalNotification (System.TimeSpan targetFireDateTime, string targetTitle, string targetMessage, int notificationID, Color notificationColor)
		{
			Color32 colorData = notificationColor;
			// Packs RGB into one 0xRRGGBB int and drops alpha. Example: (255, 128, 0) gives
			// 16711680 + 32768 + 0 = 16744448.
			int androidColor = (colorData.r << 16) + (colorData.g << 8) + (colorData.b << 0);
			// Passes the TimeSpan's total seconds, with fractions cut off by the cast, and the
			// message as both the third and fourth arguments. requestCode carries the ID that is
			// later used to cancel.
			AndroidNotificationConfiguration notification = new AndroidNotificationConfiguration((long)targetFireDateTime.TotalSeconds, targetTitle, targetMessage, targetMessage)
			{
				sound = true,
				vibrate = true,
				smallIcon = NotificationServiceBase.ANDROID_NOTIFICATION_ICON_NAME,
				color = androidColor,
				requestCode = notificationID
			};

			// The ID is saved before the native call; a repeated ID is stored again, not merged.
			notificationIds.Add(notificationID);
			SaveNotificationIds ();

			Debug.Log("Schedule notification: \"" + targetTitle + "\" \"" + targetMessage + "\" " + notificationID);
			EtceteraAndroid.scheduleNotification(notification);
		}

		public override void RegisterForNotification()
		{
		}


	}
}
