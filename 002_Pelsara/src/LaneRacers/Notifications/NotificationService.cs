/*
 * Schedules one local reminder for when spin tokens refill to their cap. Awake runs the base
 * setup, fills the injected fields and registers with the notification provider.
 * ScheduleNotifications hands off to the spin-token scheduler, which skips the reminder in two
 * cases: the tokens are already full, or the spin-token tutorial is unfinished.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.Localizations;
using Pelsara.Metagame;
using Pelsara.Notifications;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Notifications
{
	public class NotificationService : NotificationServiceBase
	{
		[Inject]
		private SpinTokenService spinTokenService;
		[Inject]
		private TutorialService tutorialService;

		/// <summary>
		/// Fixed identifier passed with the spin-token reminder to ScheduleLocalNotification.
		/// </summary>
		private const int SPINTOKEN_ID = 1001;

		protected override bool ShowNotifications
		{
			get
			{
				return true;
			}
		}

		protected override void Awake()
		{
			base.Awake();

			// Injection has to come after base.Awake and before any scheduling, since both skip
			// checks read the injected services.
			ServiceInjector.InjectInto(this);

			notificationProvider.RegisterForNotification();
		}

		protected override void ScheduleNotifications()
		{
			ScheduleSpinTokenNotification();
		}

		public void ScheduleSpinTokenNotification()
		{
			if (spinTokenService.MaxedOut)
			{
				return;
			}

			if (!tutorialService.DidCompleteTutorial(TutorialId.SpinTokens))
			{
				return;
			}

			// The delay is the time left until the tokens reach the cap, so the reminder fires
			// when they are full.
			TimeSpan timeSpan = spinTokenService.TimeSpanRemainingUntilMax;
			Debug.LogFormat("[NotificationService] Scheduling Spin Token in {0}", timeSpan);
			ScheduleLocalNotification(timeSpan, LocalizationKeys.NotificationsSpintokensTitle.Localized, LocalizationKeys.NotificationsSpintokensMessage.Localized, SPINTOKEN_ID);
		}
	}
}
