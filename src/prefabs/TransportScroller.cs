using drataVio.core.actions;

namespace prefabs
{
	/// <summary>
	/// The transport list of the outpost pages.
	/// </summary>
	public class TransportScroller : InfiniteScroller<GetTransports.Entry>
	{
	}
}
