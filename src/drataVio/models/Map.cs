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
            public string faction;
            public bool isLiberated;
            public Dictionary<string, int> units;
            public Dictionary<string, int> positions;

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
        /// The transport of an assigned outpost: it travels from its outpost until dtEnd (back to
        /// it when returning), then, with no dates, waits in town to be unloaded while it has a load.
        /// A blocked transport stands where it was at dtBlocked.
        /// </summary>
        public sealed class Transport {
            public int outpostID;
            public string wareType;
            public int amount;
            public bool returning;
            public DateTime? dtStart;
            public DateTime? dtEnd;
            public DateTime? dtBlocked;

            public bool IsBlocked()
                => dtBlocked.HasValue;

            public bool IsReturn()
                => returning;

            public bool IsMoving()
                => dtEnd.HasValue && !IsBlocked() && dtEnd.Value > App.ServerNow;

            /// <summary>
            /// Arrived (the server then drops its dates) and waiting in town to be unloaded.
            /// </summary>
            public bool IsUnloading()
                => amount > 0 && !IsBlocked() && !( dtEnd > App.ServerNow );

            public bool IsOutpostBeingRobbed()
                => Models.map.OutpostSectorOrDefault( outpostID ) != null;

            /// <summary>
            /// The police stopped this transport ("patrol" or "razzia"); kept until the map reloads.
            /// </summary>
            [Newtonsoft.Json.JsonIgnore]
            public string policeIncident;

            public void SetPoliceIncident( string incident )
                => policeIncident = incident;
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

        /// <summary>
        /// Robbers on an outpost until dtEnd.
        /// </summary>
        public sealed class OutpostSector {
            public int outpostID;
            public int sectorID;
            public string wareType;
            public DateTime dtEnd;
            public Dictionary<string, int> units;
            public Dictionary<string, int> positions;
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
        /// Outpost sectors keyed by outpost id.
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

        /// <summary>
        /// As GetFirstAssignedOutpostType: assigned once it has a transport.
        /// </summary>
        public bool IsOutpostAssigned( string wareType )
            => transports.ContainsKey( wareType );

        public Transport TransportOrDefault( int outpostID )
            => transports.Values.FirstOrDefault( t => t.outpostID == outpostID );

        public OutpostSector OutpostSectorOrDefault( int outpostID )
            => outposts.TryGetValue( outpostID, out var sector ) ? sector : null;

        /// <summary>
        /// Ware types in outpost order; an outpost is assigned once it has a transport.
        /// </summary>
        public string GetFirstAssignedOutpostType()
            => Constants.Outpost.WARETYPE_TO_OUTPOST_ID.Keys.FirstOrDefault( transports.ContainsKey );

        public string GetFirstUnassignedOutpostType()
            => Constants.Outpost.WARETYPE_TO_OUTPOST_ID.Keys.FirstOrDefault( w => !transports.ContainsKey( w ) );

        /// <summary>
        /// Regions are numbered by the iteration they belong to.
        /// </summary>
        public string GetRegionName( int regionID )
            => Models.i18n.Get( "map.region." + regionID );
    }
}
