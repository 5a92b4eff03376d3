/*
 * Friend status values, with none as the zero default and self as a separate state.
 */
namespace drataVio.models.types.UserProfile
{
	public enum FriendStatus
	{
		none,
		disabled,
		pending,
		confirmed,
		active,
		self
	}
}
