/*
 * Listener contracts for nearby connections: one hears endpoints found or lost, the other receives
 * messages, with a reliability flag, and remote disconnects.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    public interface IDiscoveryListener
    {
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        void OnEndpointLost(string lostEndpointId);
    }

    public interface IMessageListener
    {
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
