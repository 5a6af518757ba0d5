using System.Linq;
using UnityEngine;


namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>
	/// In loadPlayerStats, passing true as forceReload bypasses the local cache.
	/// </summary>
	public interface Stats
	{
		// Summary:
		//     Loads stats for a given player, regardless of whether the player is connected
		//     or not. This should result in a fast response if the player is connected,
		//     otherwise it might require a new network request, in which case the response
		//     will likely take longer. This method is best used in situations where stats
		//     are not required for the normal play experience, but for cases where users
		//     may view stat values, such as in a "player card"-like UI.
		//
		// Parameters:
		//   apiClient:
		//     The GoogleApiClient that is connected on behalf of the player.
		//
		//   forceReload:
		//     Whether to bypass the local cache and load data from the server.
		//
		// Returns:
		//     The stats of the player that is currently connected on this client, or null
		//     if there aren't any.
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
	}
}
