/*
 * Supplies the Halloween boss sector to the generic special-event handler.
 */
using drataVio.models;

namespace scene
{
	public class HalloweenHandler : ASpecialEventHandler<User.HalloweenEvent>
	{
		protected override Map.BossSector GetBossSector() => Models.map.GetHalloweenBossSector();
	}
}
