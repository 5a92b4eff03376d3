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

        public bool IsOutpostAssigned( string wareType )
            => outposts.Values.Any( o => o.wareType == wareType );
    }
}
