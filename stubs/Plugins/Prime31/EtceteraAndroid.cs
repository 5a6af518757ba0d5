// Stand-in for Prime31's Etcetera plug-in for Android (Prime31): there is no device to notify, so
// local notifications are kept in a list and printed when scheduled and cancelled.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    /// <summary>
    /// A local notification, shown secondsFromNow after it is scheduled; requestCode identifies it.
    /// </summary>
    public class AndroidNotificationConfiguration
    {
        public long secondsFromNow;
        public string title;
        public string subtitle;
        public string tickerText;
        public bool sound;
        public bool vibrate;
        public string smallIcon;
        public int color;
        public int requestCode;

        public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText)
        {
            this.secondsFromNow = secondsFromNow;
            this.title = title;
            this.subtitle = subtitle;
            this.tickerText = tickerText;
        }
    }

    public static class EtceteraAndroid
    {
        private static readonly List<AndroidNotificationConfiguration> scheduled = new List<AndroidNotificationConfiguration>();

        /// <summary>
        /// Not part of the plug-in: the notifications scheduled and not cancelled, oldest first.
        /// </summary>
        public static IReadOnlyList<AndroidNotificationConfiguration> ScheduledNotifications
        {
            get { return scheduled; }
        }

        public static void scheduleNotification(AndroidNotificationConfiguration notification)
        {
            scheduled.Add(notification);
            Debug.Log("[Notifications] Scheduled #" + notification.requestCode + " in " + notification.secondsFromNow + " s: \"" + notification.title + "\" \"" + notification.subtitle + "\"");
        }

        /// <summary>
        /// Cancels every scheduled notification with this request code.
        /// </summary>
        public static void cancelNotification(int requestCode)
        {
            int cancelled = scheduled.RemoveAll(n => n.requestCode == requestCode);
            Debug.Log("[Notifications] Cancelled #" + requestCode + (cancelled == 0 ? " (none scheduled)" : ""));
        }
    }
}
