using drataVio.models.profiles;

namespace drataVio.core.actions
{
    /// <summary>
    /// Clans whose name or tag contains the term (all clans for an empty term), one chunk from the
    /// given offset on.
    /// </summary>
    public sealed class SearchGroup : AbstractUserAction<SearchGroup.Result>
    {
        public sealed class Result : AResult
        {
            public IGroupProfile[] groups;
            public int chunkSize;
        }

        public SearchGroup(ActionButton button, string term, int offset) : base("searchGroup", button)
        {
            AddField("term", term);
            AddField("offset", offset);
        }
    }
}
