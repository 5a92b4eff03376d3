/*
 * Cacheable items expose a single string identifier through GetIdentifier.
 */
namespace drataVio.core.caching
{
	public interface SocketHttpCacheable
	{
		string GetIdentifier();
	}
}
