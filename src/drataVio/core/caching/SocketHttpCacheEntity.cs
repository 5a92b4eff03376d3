namespace drataVio.core.caching
{
	/// <summary>
	/// A stored answer: the HTTP response and its body text.
	/// </summary>
	public sealed class SocketHttpCacheEntity
	{
		public SocketConnection.HttpSocketResponse response;
		public string serializedResponse;
	}
}
