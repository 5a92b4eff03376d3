/*
 * Server event contract with a single parameterless Fire method.
 */
namespace drataVio.core.serverEvent
{
	public interface IServerEvent
	{
		void Fire ();
	}
}
