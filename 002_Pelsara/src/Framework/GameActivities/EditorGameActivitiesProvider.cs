/*
 * Provider that needs no platform. It reports being logged in, fires login callbacks and
 * OnLoginEvent with true, and shows nothing. Every score or achievement report is answered with
 * false.
 */
using System;

namespace Pelsara.Framework.GameActivities
{
    public class EditorGameActivitiesProvider : IGameActivitiesProvider 
    {
        public event Action<bool> OnLoginEvent;
        
        /// <summary>
        /// Always empty, because no leaderboard is used here.
        /// </summary>
        public string LeaderboardID { get { return string.Empty; } }
        
        public bool IsLoggedIn { get { return true; } }
        
        public void Login()
        {
            OnLoginEvent.Dispatch(true);
        }
        
        public void Login(Action<bool> callback)
        {
            callback.Dispatch(true);
            OnLoginEvent.Dispatch(true);
        }
        
        public void ShowLeaderboard() { }
        
        public void ShowAchievements() { }

        public void SubmitScore(long score)
        {
            SubmitScore(score, null);
        }

        public void SubmitScore(long score, Action<bool> callback)
        {
            // Reports failure because nothing is submitted. The one-argument overload passes null
            // as the callback.
            callback.Dispatch(false);
        }

        public void ReportAchievementProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback.Dispatch(false);
        }

        public void ReportAchievementProgress(string achievementID, double progress)
        {
            ReportAchievementProgress(achievementID, progress, null);
        }
    }
}
