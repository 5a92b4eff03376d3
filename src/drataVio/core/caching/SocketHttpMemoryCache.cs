/*
 * Keeps socket HTTP responses in a dictionary for the life of this object, keyed by each request's
 * GetIdentifier value.
 */
using System.Collections.Generic;

namespace drataVio.core.caching
{
	/// <summary>
	/// Keeps answers in memory for the running game, keyed by the request's identifier.
	/// </summary>
	public sealed class SocketHttpMemoryCache : SocketHttpCacheInterface
	{
		private readonly Dictionary<string, SocketHttpCacheEntity> _entities = new Dictionary<string, SocketHttpCacheEntity>();

		public SocketHttpCacheEntity TryGetCacheEntity(SocketHttpCacheable cacheable)
		{
			SocketHttpCacheEntity entity;
			return _entities.TryGetValue(cacheable.GetIdentifier(), out entity) ? entity : null;
		}

		public void Store(SocketHttpCacheable cacheable, SocketConnection.HttpSocketResponse response, string serializedResponse = null)
		{
			// A later store under the same identifier replaces the entry. Without an explicit
			// serialized form, the response's text is kept.
			_entities[cacheable.GetIdentifier()] = new SocketHttpCacheEntity
			{
				response = response,
				serializedResponse = serializedResponse ?? response.text
			};
		}
	}
}
