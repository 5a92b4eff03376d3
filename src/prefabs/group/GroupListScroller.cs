/*
 * Holds the groups loaded so far for one search term and hands the whole list to the
 * InfiniteScroller base after every append. Scrolling to the bottom sends SearchGroup with the
 * current count as offset. A reply is appended only if the term hasn't changed meanwhile.
 */
using System.Collections.Generic;
using drataVio.core.actions;
using drataVio.models.profiles;
using UnityEngine.UI;

namespace prefabs.group
{
    /// <summary>
    /// The clans a search found, one row each; scrolled to its end after a full chunk, the list
    /// loads the search's next chunk.
    /// </summary>
    public class GroupListScroller : InfiniteScroller<IGroupProfile>
    {
        public ScrollRect scrollRect;

        private readonly List<IGroupProfile> _groups = new List<IGroupProfile>();
        private int _chunkSize;
        private string _searchTerm;
        private bool _more;

        private void Awake()
        {
            scrollRect.onValueChanged.AddListener(position =>
            {
                // A normalized y at or below 0 means the view has reached the bottom.
                if (position.y <= 0)
                    LoadNextChunk();
            });
        }

        public void SetData(IGroupProfile[] groups, int chunkSize, string searchTerm)
        {
            _chunkSize = chunkSize;
            _searchTerm = searchTerm;
            _groups.Clear();
            Append(groups);
        }

        private void LoadNextChunk()
        {
            if (!_more)
                return;
            // Cleared before sending so repeated scroll events don't request the same chunk twice;
            // Append sets it again from the reply.
            _more = false;
            var term = _searchTerm;
            new SearchGroup(new ActionButton(), term, _groups.Count).Run(result =>
            {
                if (term == _searchTerm)
                    Append(result.groups);
            });
        }

        private void Append(IGroupProfile[] groups)
        {
            _groups.AddRange(groups);
            // A chunk shorter than chunkSize ends the search: with chunkSize 20, a reply of 13
            // stops further loads.
            _more = groups.Length >= _chunkSize;
            SetData(_groups);
        }
    }
}
