using GooglePlayGames.BasicApi.Nearby;

namespace GooglePlayGames.BasicApi.Nearby
{
/// <summary>
/// Common callbacks for discovery events.  When using the DiscoveryListener it must be
/// registered with the NearbyConnections.RegisterDiscoveryListener.
/// </summary>
public interface IDiscoveryListener
{
    /// <summary>
    /// Called every time a new endpoint has been discovered.
    /// </summary>
    /// <param name="discoveredEndpoint">info about the discovered endpoint.</param>
    void OnEndpointFound(EndpointDetails discoveredEndpoint);

    /// <summary>
    /// Called when an endpoint which was in range, has fallen out of range.
    /// </summary>
    /// <param name="lostEndpointId">The ID of the lost endpoint.</param>
    void OnEndpointLost(string lostEndpointId);
}
}
