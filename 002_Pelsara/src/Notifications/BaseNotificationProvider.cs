/*
 * Abstract contract for a platform's notification backend: clearing, scheduling with title,
 * message, ID and colour, and registering.
 */
using System;
using UnityEngine;

namespace Pelsara.Notifications
{
	public abstract class BaseNotificationProvider
	{
		public abstract void ClearAllNotifications();

		public abstract void ScheduleLocalNotification(TimeSpan targetFireDateTime, string targetTitle, string targetMessage, int notificationID, Color notificationColor);

		public abstract void RegisterForNotification();


		protected BaseNotificationProvider(){
			
		}
	}
}
