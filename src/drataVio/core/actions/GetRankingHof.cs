using System;
using prefabs.rankings;

namespace drataVio.core.actions
{
    /// <summary>
    /// One chunk of a hall of fame for a month (0 = this month, 1 = the month before…), with its
    /// leaders, the months there are and, for this month, when it ends.
    /// </summary>
    public sealed class GetRankingHof : AbstractAction<GetRankingHof.Result>
    {
        public sealed class Result : AResult
        {
            public GetRanking.Entry[] leaders;
            public GetRanking.Entry[] ranking;
            public int chunkSize;
            public int range;
            public string[] yearMonth;
            public int yearMonthIndex;
            public DateTime? dtHofEnd;
        }

        public GetRankingHof(Ranking ranking, int offset, int yearMonthIndex) : base("getRankingHof")
        {
            AddField("type", ranking.typeString);
            AddField("offset", offset);
            AddField("yearMonthIndex", yearMonthIndex);
        }
    }
}
