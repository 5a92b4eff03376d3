using System;
using System.Collections.Generic;
using drataVio.models;
using drataVio.models.profiles;

namespace drataVio.core.actions
{
    /// <summary>
    /// Reads one battle; StartBattle and SetTownDefense answer with the same result.
    /// </summary>
    public sealed class GetBattleInfo : AbstractAction<GetBattleInfo.Result>
    {
        /// <summary>
        /// One turn: each side's subturns as [own slot, target slot, damage].
        /// </summary>
        public sealed class TurnStruct
        {
            public int[][] a;
            public int[][] d;
        }

        /// <summary>
        /// One side of a battle: units and slots by unit type, skin and boosters.
        /// </summary>
        public sealed class BattleTeam
        {
            public Dictionary<string, int> startUnits;
            public Dictionary<string, int> endUnits;
            public Dictionary<string, int> positions;
            public string skin;
            public string[] boosters;
            public Dictionary<string, int> loot;
            public int rankPoints;
        }

        public sealed class BattleStruct
        {
            public TurnStruct[] turns;
            public BattleTeam attacker;
            public BattleTeam defender;
        }

        public sealed class Result : AResult
        {
            public int battleID;
            public int sectorID;
            public IProfile attacker;
            public IProfile defender;
            /// <summary>
            /// "attacker", "defender", or "none" while the battle runs.
            /// </summary>
            public string winner;
            public DateTime dtEnd;
            public BattleStruct battle;
            public int revengeID;

            public bool IsChallenge() => Constants.Sector.IsChallenge(sectorID);
            public bool IsGroupWar() => Constants.Sector.IsGroupWar(sectorID);
            public bool IsRevenge() => Constants.Sector.IsRevenge(sectorID);
            public bool IsDuel() => Constants.Sector.IsDuel(sectorID);
            public bool IsTown() => Constants.Sector.IsTown(sectorID);
            public bool IsOutpost() => Constants.Sector.IsOutpost(sectorID);
        }

        public GetBattleInfo(int battleID) : base("getBattleInfo")
        {
            AddField("battleID", battleID);
        }
    }
}
