using System;
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    /// <summary>
    /// The wars of the user's clan, latest first, each from the clan's side.
    /// </summary>
    public sealed class GetGroupWars : AbstractAction<GetGroupWars.Result>
    {
        public sealed class GroupWarEntry
        {
            public int warID;
            public IGroupProfile opponent;
            public DateTime dtStart;
            /// <summary>
            /// Null while the war runs.
            /// </summary>
            public DateTime? dtEnd;
            public int points;
            public int opponentPoints;

            public bool IsActive() => dtEnd == null;

            /// <summary>
            /// A war in which neither clan scored decides nothing.
            /// </summary>
            public bool IsTrivial() => points == 0 && opponentPoints == 0;

            public bool IsVictory() => points > opponentPoints;
        }

        public sealed class Result : AResult
        {
            public GroupWarEntry[] groupWars;
        }

        public GetGroupWars() : base("getGroupWars")
        {
        }
    }
}
