// Stand-in for the Google Play Games plug-in's client and Google Play services types
// (GooglePlayGames.*, Com.Google.Android.Gms.*) that the game's plug-in interfaces name
// (IClientImpl, IEventsClient, InvitationReceivedDelegate, IDiscoveryListener, Stats, Result). Nothing
// implements or calls those interfaces, so these types carry no members.
namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Positive values are successes (CommonTypesUtil.StatusIsSuccess).
    /// </summary>
    public enum ResponseStatus
    {
        Success = 1
    }

    public enum CommonStatusCodes
    {
        Success = 0
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public interface PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
