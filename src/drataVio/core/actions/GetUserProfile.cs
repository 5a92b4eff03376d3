/*
 * Sends getUserProfile with the id as userID; the reply's profile arrives in Result.
 */
using drataVio.models;

namespace drataVio.core.actions
{
    /// <summary>
    /// Reads another player's profile by id.
    /// </summary>
    public sealed class GetUserProfile : AbstractAction<GetUserProfile.Result>
    {
        public sealed class Result : AResult
        {
            public UserProfile profile;
        }

        public GetUserProfile(int userID) : base("getUserProfile")
        {
            AddField("userID", userID);
        }
    }
}
