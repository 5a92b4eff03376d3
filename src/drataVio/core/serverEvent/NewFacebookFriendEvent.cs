using drataVio.models.profiles;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A Facebook friend of the player's plays now: their Facebook name and id, and their player.
	/// </summary>
	public sealed class NewFacebookFriendEvent : IServerEvent
	{
		public IUserProfile profile;
		public string portalUserID;
		public string firstName;
		public string lastName;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
