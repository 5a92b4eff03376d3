namespace GooglePlayGames.BasicApi.Nearby {
	/// <summary>
	/// Common callbacks for message events. To receive message events they must be registered via
	/// INearbyConnectionClient.RegisterMessageListener.
	/// </summary>
	public interface IMessageListener {
		/// <summary>
		/// Called when a message is received.
		/// </summary>
		/// <param name="remoteEndpointId">the id of the endpoint that sent the message.</param>
		/// <param name="data">message data.</param>
		/// <param name="isReliableMessage">if true, the
		/// message was sent reliably (the default).</param>
		void OnMessageReceived(string remoteEndpointId, byte[] data,
				bool isReliableMessage);

		/// <summary>
		/// Called when a remote endpoint is disconnected.
		/// </summary>
		/// <param name="remoteEndpointId">the ID of the endpoint that got disconnected.</param>
		void OnRemoteEndpointDisconnected(string remoteEndpointId);
	}
}
