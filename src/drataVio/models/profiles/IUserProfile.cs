/*
 * User profile with a settable id, rank, group and group rank, plus an IsMyUser check.
 */
namespace drataVio.models.profiles
{
	public interface IUserProfile : IProfile
	{
		int userID
		{
			get;
			set;
		}

		int rank
		{
			get;
			set;
		}

		IGroupProfile group
		{
			get;
			set;
		}

		bool IsMyUser();

		int groupRank
		{
			get;
			set;
		}
	}
}
