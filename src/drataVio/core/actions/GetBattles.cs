using System;
using System.Collections.Generic;
using drataVio.models.profiles;
using drataVio.models.types.Reports;

namespace drataVio.core.actions
{
    /// <summary>
    /// The player's battles, as attacker or defender, the latest first.
    /// </summary>
    public sealed class GetBattles : AbstractAction<GetBattles.Result>
    {
        /// <summary>
        /// One battle from the player's side: the other party, what it brought and its outcome.
        /// </summary>
        public sealed class Entry
        {
            public int battleID;
            public IProfile opponent;
            public Dictionary<string, int> loot;
            public int sectorID;
            public BattleRole role;
            public BattleResult result;
            public int rankPoints;
            public DateTime dtEnd;
            public int revengeID;
        }

        public sealed class Result : AResult
        {
            public Entry[] battles;
        }

        public GetBattles() : base("getBattles")
        {
        }
    }
}
