/*
 * Profiles accept an IProfileView visitor, which has one Visit overload for each profile kind:
 * user, NPC, group and admin.
 */
namespace drataVio.models.profiles
{
	public interface IProfile
	{
		string name { get; set; }

		string image { get; set; }

		void Accept(IProfileView view);
	}

	public interface IProfileView
	{
		void Visit(IUserProfile profile);

		void Visit(INpcProfile profile);

		void Visit(IGroupProfile profile);

		void Visit(IAdminProfile profile);
	}
}
