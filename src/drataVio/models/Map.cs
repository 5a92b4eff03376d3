using System;
using System.Collections.Generic;
using System.Linq;

namespace drataVio.models {
    /// <summary>
    /// The player's world map: sectors, running battles, transports and outposts.
    /// </summary>
    public sealed class Map : ChangeEventSource<Map> {

        public sealed class Sector {
            public int sectorID;
            public string name;
            public bool isLiberated;

            public bool IsBattleActive()
                => Models.map.activeBattles.ContainsKey( sectorID );

            public ActiveBattle GetActiveBattle()
                => IsBattleActive() ? Models.map.activeBattles[sectorID] : null;
        }

        public sealed class ActiveBattle {
            public int battleID;
            public int sectorID;
            public DateTime dtEnd;
        }

        /// <summary>
        /// Travels from its outpost until dtEnd, then waits in town to be unloaded.
        /// </summary>
        public sealed class Transport {
            public int outpostID;
            public string wareType;
            public int amount;
            public DateTime dtStart;
            public DateTime dtEnd;
            public DateTime? dtBlocked;

            /// <summary>
            /// Arrived and waiting in town to be unloaded.
            /// </summary>
            public bool IsUnloading()
                => dtEnd <= App.ServerNow;
        }

        /// <summary>
        /// A seasonal event's boss sector: its defenders, how far it is freed (percent) and its loot.
        /// </summary>
        public sealed class BossSector {
            public int sectorID;
            public int state;
            public Dictionary<string, int> units = new Dictionary<string, int>();
            public types.Ware loot;

            public bool IsBattleActive()
                => Models.map.activeBattles.ContainsKey( sectorID );

            public ActiveBattle GetActiveBattle()
                => IsBattleActive() ? Models.map.activeBattles[sectorID] : null;

            public types.Ware GetSectorLoot()
                => loot;
        }

        public sealed class OutpostSector {
            public int outpostID;
            public string wareType;
            public DateTime dtEnd;
        }

        public override Models.Types type => Models.Types.map;

        public Sector[] sectors = new Sector[0];
        /// <summary>
        /// Keyed by sector id.
        /// </summary>
        public Dictionary<int, ActiveBattle> activeBattles = new Dictionary<int, ActiveBattle>();
        /// <summary>
        /// Keyed by ware type.
        /// </summary>
        public Dictionary<string, Transport> transports = new Dictionary<string, Transport>();
        /// <summary>
        /// Keyed by outpost id.
        /// </summary>
        public Dictionary<int, OutpostSector> outposts = new Dictionary<int, OutpostSector>();

        /// <summary>
        /// Keyed by event: easter, xmas, halloween; none while the event's boss is freed or no
        /// event runs.
        /// </summary>
        public Dictionary<string, BossSector> bossSectors = new Dictionary<string, BossSector>();

        public BossSector GetEasterBossSector()
            => bossSectors.TryGetValue( "easter", out var s ) ? s : null;

        public BossSector GetXmasBossSector()
            => bossSectors.TryGetValue( "xmas", out var s ) ? s : null;

        public BossSector GetHalloweenBossSector()
            => bossSectors.TryGetValue( "halloween", out var s ) ? s : null;

        public bool IsOutpostAssigned( string wareType )
            => outposts.Values.Any( o => o.wareType == wareType );
    }
}
