using drataVio.models;

namespace scene
{
	public class XmasHandler : ASpecialEventHandler<User.XmasEvent>
	{
	}
}
