/*
 * Game activities service that logs the platform provider in on Awake, after base setup, and
 * exposes the login state plus login, achievement and leaderboard actions to the tweak panel.
 */
using Pelsara.Framework.Core;
using Pelsara.Framework.GameActivities;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using UnityEngine;

namespace Pelsara.LaneRacers.GameActivities
{
	[TweakableClass( "GameActivities" )]
	public class LaneRacersGameActivitiesService : GameActivitiesService
	{
        /// <summary>
        /// This is read-only in the panel and reads Provider live on every access.
        /// </summary>
        [TweakableField( TweakFlag.ReadOnly )]
		public bool IsLoggedIn => Provider.IsLoggedIn;

		protected override void Awake()
		{
			base.Awake();

			Provider.Login( null );
		}

		[TweakAction]
        void Login()
        {
            Provider.Login( null );
        }

		[TweakAction]
		void ShowAchievements()
		{
			Provider.ShowAchievements();
		}

		[TweakAction]
		void ShowLeaderboard()
		{
			Provider.ShowLeaderboard();
		}
	}
}
