using drataVio.models.profiles;

namespace drataVio.models {
    /// <summary>
    /// Another player as others see them (or the player's own entry in a list).
    /// </summary>
    public class UserProfile : IUserProfile {
        public int userID { get; set; }
        public string name { get; set; }
        public string image { get; set; }
        public int rank { get; set; }
        public IGroupProfile group { get; set; }
        public int groupRank { get; set; }

        public void Accept( IProfileView view ) {
            view.Visit( this );
        }

        public bool IsMyUser()
            => Models.user != null && Models.user.userID == userID;
    }
}
