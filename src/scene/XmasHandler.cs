/*
 * Supplies the Christmas boss sector to the generic special-event handler.
 */
using drataVio.models;

namespace scene
{
	public class XmasHandler : ASpecialEventHandler<User.XmasEvent>
	{
		protected override Map.BossSector GetBossSector() => Models.map.GetXmasBossSector();
	}
}
