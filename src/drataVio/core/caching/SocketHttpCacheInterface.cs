/*
 * Cache lookup and storage keyed by cacheable requests and their socket HTTP responses; the
 * serializedResponse argument defaults to null.
 */
namespace drataVio.core.caching
{
	public interface SocketHttpCacheInterface
	{
		SocketHttpCacheEntity TryGetCacheEntity(SocketHttpCacheable cacheable);

		void Store(SocketHttpCacheable cacheable, SocketConnection.HttpSocketResponse response, string serializedResponse = null);
	}
}
