/*
 * Per-platform settings: the runtime platform, a leaderboard id and a cloud saving switch.
 */
using UnityEngine;

namespace Pelsara.Framework.GameActivities
{
	[System.Serializable]
	public struct GameActivitiesConfig
	{	
		public RuntimePlatform RuntimePlatform;
		public string LeaderboardID;
		public bool EnableCloudSaving;
	}
}
