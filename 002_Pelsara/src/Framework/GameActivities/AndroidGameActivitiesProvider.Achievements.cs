using System;
using GooglePlayGames;

namespace Pelsara.Framework.GameActivities
{
    public partial class AndroidGameActivitiesProvider
    {
        /// <summary>
        /// Reports progress (in percent, 100 unlocks) as SubmitScore does, without signing in first;
        /// the callback, if any, gets whether Google Games accepted it.
        /// </summary>
        public void ReportAchievementProgress(string achievementID, double progress, Action<bool> callback)
        {
            PlayGamesPlatform.Instance.ReportProgress(achievementID, progress, callback);
        }
    }
}
