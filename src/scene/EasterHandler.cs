using drataVio.models;

namespace scene
{
	public class EasterHandler : ASpecialEventHandler<User.EasterEvent>
	{
	}
}
