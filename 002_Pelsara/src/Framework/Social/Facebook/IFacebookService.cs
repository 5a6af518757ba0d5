/*
 * Contract for a Facebook integration covering login, publish permissions, the local user,
 * friends, scores and highscore submission. Results arrive through events whose delegate types are
 * declared inside FacebookService. Loaded data is exposed through cached properties.
 */
using System.Collections.Generic;

namespace Pelsara.Framework.Social.Facebook
{
	public interface IFacebookService
	{
		/// <summary>
		/// Outcomes come in success and failure pairs, with failures using ErrorDelegate, while
		/// logout has a single event.
		/// </summary>
		event FacebookService.VoidDelegate OnLoginSuccessEvent;
		event FacebookService.ErrorDelegate OnLoginFailEvent;
		event FacebookService.VoidDelegate OnLogoutEvent;

		event FacebookService.VoidDelegate OnLoginWithPublishPermissionsSuccessEvent;
		event FacebookService.ErrorDelegate OnLoginWithPublishPermissionsFailEvent;

		event FacebookService.FacebookUserDelegate OnLocalUserLoadedSuccessEvent;
		event FacebookService.ErrorDelegate OnLocalUserLoadFailEvent;

		event FacebookService.FacebookUsersDelegate OnFriendsLoadedSuccessEvent;
		event FacebookService.ErrorDelegate OnFriendsLoadFailEvent;

		event FacebookService.FacebookUsersDelegate OnScoresLoadedSuccessEvent;
		event FacebookService.ErrorDelegate OnScoresLoadFailEvent;

		event FacebookService.VoidDelegate OnScoreSubmitSuccessEvent;
		event FacebookService.ErrorDelegate OnScoreSubmitFailEvent;

		FacebookUser CachedLocalUser { get; }

		List<FacebookUser> CachedFriends { get; }
		List<FacebookUser> CachedLeaderboard { get; }

		void Login();

		void LoginWithPublishPermissions();

		void LoadFriends();

		void ClearScoreData();

		void SubmitHighscore(long score);

		void Logout();

		/// <summary>
		/// Login state is queried by a method here, unlike the IsLoggedIn property of the game
		/// activities contract.
		/// </summary>
		bool IsLoggedIn();

		bool HasPublishPermissions();

		void LoadMyInfo();

		void LoadScores();
	}
}
