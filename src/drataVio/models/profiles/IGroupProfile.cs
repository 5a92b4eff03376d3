/*
 * Group profile that adds a settable group id, tag, boss name and member count to IProfile.
 */
namespace drataVio.models.profiles
{
	public interface IGroupProfile : IProfile
	{
		int groupID
		{
			get;
			set;
		}

		string tag
		{
			get;
			set;
		}

		string bossName
		{
			get;
			set;
		}

		int numMembers
		{
			get;
			set;
		}
	}
}
