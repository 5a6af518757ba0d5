using System;
using UnityEngine;
#pragma warning disable 618
using Prime31;
#pragma warning restore 618

namespace Pelsara.Notifications
{
	/// <summary>
	/// Cancels pending reminders while the app is in the foreground. It schedules them through
	/// ScheduleNotifications when the app pauses or quits.
	/// </summary>
	public abstract class NotificationServiceBase : MonoBehaviour
	{
		public const string ANDROID_NOTIFICATION_ICON_NAME = "ic_notify_small";
		[SerializeField] private Texture2D notificationIcon;
		[SerializeField][Pelsara.Framework.Attributes.Hide] private Texture2D lastEncodeIcon;
		[SerializeField][Pelsara.Framework.Attributes.Hide] private long lastEncodeDate;

		/// <summary>Override notification color</summary>
		[SerializeField] private Color defaultNotificationColor = Color.red;

		protected BaseNotificationProvider notificationProvider;

		protected NotificationServiceBase()
		{
			// The constructor always creates the Android provider. Subclasses can replace it
			// because the field is protected.
			notificationProvider = new AndroidNotificationProvider();
		}

		public Texture2D NotificationIcon
		{
			get { return notificationIcon;}
		}

		/// <summary>Override this to change whether notifications are registered and scheduled</summary>
		protected abstract bool ShowNotifications { get; }
		protected virtual Color DefaultNotificationColor
		{
			get{ return defaultNotificationColor; }
		}

		public void RegisterForNotifications()
		{
			// ShowNotifications gates only registering and scheduling. Cancelling always runs, so
			// turning notifications off still clears pending ones.
			if (!ShowNotifications) return;

			notificationProvider.RegisterForNotification();
		}

		/// <summary>When called, any scheduled notifications will be canceled</summary>
		public void CancelAllNotifications()
		{
			notificationProvider.ClearAllNotifications();
		}

		/// <summary>
		/// Schedules a notification
		/// </summary>
		/// <param name="targetFireDateTime">Time in which to fire off the notification</param>
		/// <param name="targetTitle">Title of the notification that will be shown to the user</param>
		/// <param name="targetMessage">Messages that will be shown to the user</param>
		/// <param name="notificationId">Identifier of the notification</param>
		/// <param name="color">Color of the notification</param>
		public void ScheduleLocalNotification(TimeSpan targetFireDateTime, string targetTitle, string targetMessage, int notificationId, Color color)
		{
			if (!ShowNotifications) return;

			notificationProvider.ScheduleLocalNotification(targetFireDateTime, targetTitle, targetMessage, notificationId, color);
		}

		public void ScheduleLocalNotification(TimeSpan targetFireDateTime, string targetTitle, string targetMessage, int notificationId)
		{
			ScheduleLocalNotification(targetFireDateTime, targetTitle, targetMessage, notificationId, DefaultNotificationColor);
		}

		/// <summary>
		/// Cancels any scheduled notifications on startup
		/// </summary>
		protected virtual void Awake()
		{
			// Clears anything left over from a previous session as soon as the component starts.
			CancelAllNotifications();
		}

		/// <summary>
		/// Schedules notifications when the app is about to quit
		/// </summary>
		protected virtual void OnApplicationQuit()
		{
			ScheduleNotifications();
		}


		/// <summary>
		/// Schedules and cancels notifications when the application enters a paused state or resumes from a paused state
		/// </summary>
		/// <param name="value">true if the application is paused, false if the application is resuming</param>
		protected virtual void OnApplicationPause(bool value)
		{
			// Pausing schedules and resuming cancels, so reminders can only fire while the app is
			// in the background.
			if (value)
				ScheduleNotifications();
			else
				CancelAllNotifications();
		}

		/// <summary>
		/// When true this object need to be pass through the Pelsara/Texture/PNG Decription.
		/// Works like an event
		/// </summary>
		public bool NeedsPngReencode{ get { return false; } } // not switching png at the moment since it interferes with the ad banner textures

		/// <summary>
		/// Should be called after re-encoding the icon was performed
		/// </summary>
		public void OnAfterReencode()
		{
			// Local time in ticks, which are 100-nanosecond intervals since 0001-01-01.
			lastEncodeDate = System.DateTime.Now.Ticks;
			lastEncodeIcon = notificationIcon;
		}

		private void OnValidate()
		{
			// Editor-time checks. A missing or non-square icon is an error and stops the remaining
			// checks.
			if (notificationIcon == null)
			{
				Debug.LogError("No notification icon", this);
				return;
			}

			if (notificationIcon.width != notificationIcon.height)
			{
				Debug.LogError("Notification icon should be a square texture");
				return;
			}

			// A square icon smaller than 96 pixels only warns.
			if (notificationIcon.width < 96)
			{
				Debug.LogWarning("Notification icon should at least 96x96 pixels");
			}
		}

		protected abstract void ScheduleNotifications();
	}
}
