/*
 * Supplies the Easter boss sector to the generic special-event handler.
 */
using drataVio.models;

namespace scene
{
	public class EasterHandler : ASpecialEventHandler<User.EasterEvent>
	{
		protected override Map.BossSector GetBossSector() => Models.map.GetEasterBossSector();
	}
}
