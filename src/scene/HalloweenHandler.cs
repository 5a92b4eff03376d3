using drataVio.models;

namespace scene
{
	public class HalloweenHandler : ASpecialEventHandler<User.HalloweenEvent>
	{
	}
}
