/*
 * Contract for a platform game services backend covering login, leaderboards, achievements and
 * score submission. Score and achievement calls come with and without a bool result callback, and
 * OnLoginEvent carries the login outcome.
 */
using System;

namespace Pelsara.Framework.GameActivities
{
	public interface IGameActivitiesProvider
	{
		string LeaderboardID { get; }

		bool IsLoggedIn { get; }

		void Login(Action<bool> callback = null);

		void ShowLeaderboard();

		void ShowAchievements();

		void SubmitScore(long score);

		void SubmitScore(long score, Action<bool> callback);

		void ReportAchievementProgress(string achievementID, double progress);

		void ReportAchievementProgress(string achievementID, double progress, Action<bool> callback);

		event Action<bool> OnLoginEvent;
	}
}
