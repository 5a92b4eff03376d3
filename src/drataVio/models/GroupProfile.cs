/*
 * Holds a clan's public fields as settable properties and joins the profile visitor by handing
 * itself to the view's Visit overload.
 */
using drataVio.models.profiles;

namespace drataVio.models {
    /// <summary>
    /// A clan as others see it.
    /// </summary>
    public class GroupProfile : IGroupProfile {
        public int groupID { get; set; }
        public string name { get; set; }
        public string image { get; set; }
        public string tag { get; set; }
        public string bossName { get; set; }
        public int numMembers { get; set; }

        public void Accept( IProfileView view ) {
            view.Visit( this );
        }
    }
}
