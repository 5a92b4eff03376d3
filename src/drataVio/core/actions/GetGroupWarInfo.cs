/*
 * Requests one clan war by id through the getGroupWarInfo action. The Result carries both clans'
 * totals and one stats record per member of either clan. The helper methods derive the outcome and
 * the top members from those fields.
 */
using System;
using System.Linq;
using drataVio.models;
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    /// <summary>
    /// One war of the user's clan: both clans, their points and the members' figures.
    /// </summary>
    public sealed class GetGroupWarInfo : AbstractAction<GetGroupWarInfo.Result>
    {
        public sealed class GroupWarMemberStats
        {
            public UserProfile profile;
            public int groupID;
            public int points;
            public int killed;
            public int ops;
        }

        public sealed class GroupWarInfo
        {
            public int warID;
            public IGroupProfile group;
            public IGroupProfile opponentGroup;
            public DateTime dtStart;
            /// <summary>
            /// Null while the war runs.
            /// </summary>
            public DateTime? dtEnd;
            public int points;
            public int opponentPoints;
            public int hofPoints;
            public int opponentHofPoints;
            public GroupWarMemberStats[] members = new GroupWarMemberStats[0];

            public bool IsActive() => dtEnd == null;

            /// <summary>
            /// A draw never counts as a victory, since equal points give false in IsVictory.
            /// IsPointless only singles out the 0:0 case.
            /// </summary>
            public bool IsPointless() => points == 0 && opponentPoints == 0;

            public bool IsVictory() => points > opponentPoints;

            /// <summary>
            /// The three picks throw on an empty members array, because First finds nothing.
            /// OrderByDescending is stable, so on a tie the earliest tied member in the array wins.
            /// </summary>
            public GroupWarMemberStats GetMVP() => members.OrderByDescending(m => m.points).First();

            public GroupWarMemberStats GetMostDangerous() => members.OrderByDescending(m => m.killed).First();

            public GroupWarMemberStats GetMostActive() => members.OrderByDescending(m => m.ops).First();
        }

        public sealed class Result : AResult
        {
            public GroupWarInfo warInfo;
        }

        public GetGroupWarInfo(int warID) : base("getGroupWarInfo")
        {
            AddField("warID", warID);
        }
    }
}
