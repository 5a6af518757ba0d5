/*
 * Adds a tweak-panel action that asks the notification service to schedule the spin-token
 * notification, reaching the service through its reference only when the action runs.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Pelsara.LaneRacers.Notifications;
using UnityEngine;

namespace Pelsara.LaneRacers.Tweaking
{
    [TweakableClass("General")]
    public class NotificationTweaks : MonoBehaviour
    {
		private ServiceReference<NotificationService> notificationServiceReference;
		private NotificationService NotificationService => this.notificationServiceReference.Reference;

        [TweakAction]
        private void ScheduleSpinTokenNotifications()
        {
            NotificationService.ScheduleSpinTokenNotification();
        }
    }

}
