namespace drataVio.models.profiles
{
	/// <summary>
	/// The game's staff as the sender of messages.
	/// </summary>
	public interface IAdminProfile : IProfile
	{
	}
}
