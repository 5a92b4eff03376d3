using drataVio.models.profiles;

namespace prefabs.group
{
    /// <summary>
    /// The clans a search found, one row each.
    /// </summary>
    public class GroupListScroller : InfiniteScroller<IGroupProfile>
    {
        /// <summary>
        /// Shows the first chunk of a search; the chunk size and term would fetch the next one.
        /// </summary>
        public void SetData(IGroupProfile[] groups, int chunkSize, string searchTerm)
        {
            SetData(groups);
        }
    }
}
