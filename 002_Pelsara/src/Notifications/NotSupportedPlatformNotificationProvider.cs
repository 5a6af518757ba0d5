/*
 * Notification backend that only writes console messages. Nothing is scheduled, cleared or
 * registered, and the ID and colour passed to scheduling are ignored.
 */
using UnityEngine;
using System;

namespace Pelsara.Notifications
{
	public class NotSupportedPlatformNotificationProvider : BaseNotificationProvider
	{
		public NotSupportedPlatformNotificationProvider ()
		{
		}

		public override void ClearAllNotifications ()
		{
			Debug.Log("ClearAllNotifications");
		}

		public override void ScheduleLocalNotification (TimeSpan targetFireDateTime, string targetTitle, string targetMessage, int notificationId, Color notificationColor)
		{
			Debug.Log("Scheduled notification: \"" + targetTitle + "\" \"" + targetMessage + "\"");


		}

		public override void RegisterForNotification()
		{
			Debug.Log("RegisterForNotification");
		}

	}
}
