/*
 * Requests one chunk of the ranking named by its typeString, starting at offset. The Result holds
 * the entries with their positions and scores, plus the chunkSize and range values the server
 * returns.
 */
using prefabs.rankings;

namespace drataVio.core.actions
{
    /// <summary>
    /// One chunk of a ranking from the given position on.
    /// </summary>
    public sealed class GetRanking : AbstractAction<GetRanking.Result>
    {
        public sealed class Entry
        {
            public int pos;
            public string name;
            public int score;
        }

        public sealed class Result : AResult
        {
            public Entry[] ranking;
            public int chunkSize;
            public int range;
        }

        public GetRanking(Ranking ranking, int offset) : base("getRanking")
        {
            AddField("type", ranking.typeString);
            AddField("offset", offset);
        }
    }
}
