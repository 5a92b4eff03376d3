using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.models.types;

namespace drataVio.models {
    /// <summary>
    /// The player's town: stored wares, buildings, running jobs (next entries), units, training and
    /// defence.
    /// </summary>
    public sealed class Town : ChangeEventSource<Town> {

        public sealed class Building {
            public string type;
            public int level;
            /// <summary>
            /// Cost and duration of the next level; production per hour, wares waiting to be
            /// collected and their maximum.
            /// </summary>
            public Ware upgradeCosts;
            public int upgradeDuration;
            public Dictionary<string, int> buildingRequirements;
            public int primaryEffect;
            public int wares;
            public int maxWares;

            public Constants.Building GetCon()
                => Models.con.buildings[type];

            public string GetName()
                => Models.i18n.Get( "building." + type + ".name" );

            /// <summary>
            /// The running upgrade of this building, null if none.
            /// </summary>
            public NextEntry GetNext()
                => Models.town.next.FirstOrDefault( n => n.clazz == types.NextEntry.Clazz.building && n.type == type );
        }

        /// <summary>
        /// A running job: a building's next level or units in training, done at dtEnd.
        /// </summary>
        public sealed class NextEntry {
            public int nextID;
            public types.NextEntry.Clazz clazz;
            public string type;
            public int level;
            public int num;
            public DateTime dtStart;
            public DateTime dtEnd;

            /// <summary>
            /// Coins to finish the job now, from the time left.
            /// </summary>
            public int GetCompletionCoins()
                => core.actions.BuyAndStart.GetCoinsForTime( ( dtEnd - App.ServerNow ).TotalSeconds );
        }

        public sealed class UnitTraining {
            public int power;
            public int health;
            public int medEvac;
        }

        public sealed class Defense {
            public Dictionary<string, int> units;
            public Dictionary<string, int> positions;
            public string[] boosters;
        }

        /// <summary>
        /// Why a building may not be upgraded now; None when it may.
        /// </summary>
        public enum FailureReason { None, MaxLevel, Upgrading, Outpost, Requirements }

        public override Models.Types type => Models.Types.town;

        public Ware wares;
        public Ware maxWares;
        public Dictionary<string, Building> buildings;
        public NextEntry[] next = new NextEntry[0];
        public Dictionary<string, int> units;
        public Dictionary<string, UnitTraining> training;
        public Defense defense;
        public int energyGain;
        public int energyLoss;
        /// <summary>
        /// Production per hour of all production buildings, by resource.
        /// </summary>
        public Dictionary<string, int> maxProduction = new Dictionary<string, int>();

        /// <summary>
        /// Checked in this order: maximum level, a running upgrade, an outpost ware whose outpost
        /// the player lacks, then the other buildings' required levels.
        /// </summary>
        public FailureReason MayUpgrade( Building building ) {
            if ( building.level >= building.GetCon().maxLevel ) return FailureReason.MaxLevel;
            if ( building.GetNext() != null ) return FailureReason.Upgrading;
            string wareType = Constants.Outpost.SHOP_TO_WARETYPE[building.type];
            if ( wareType != null && !Models.map.IsOutpostAssigned( wareType ) ) return FailureReason.Outpost;
            if ( building.buildingRequirements.Any( r => buildings[r.Key].level < r.Value ) ) return FailureReason.Requirements;
            return FailureReason.None;
        }

        /// <summary>
        /// The buildings still below the level the next upgrade needs, e.g. "Farm 3, Barracks 2".
        /// </summary>
        public string GetRequirementText( Building building )
            => string.Join( ", ", building.buildingRequirements.Where( r => buildings[r.Key].level < r.Value )
                .Select( r => Models.i18n.Get( "building." + r.Key + ".name" ) + " " + r.Value ) );

        /// <summary>
        /// The upgrade needs no coins: the money is there and no other building job runs.
        /// </summary>
        public bool IsCoinlessUpgrade( Building building )
            => core.actions.BuyAndStart.GetCoinsForCost( building.upgradeCosts ) == 0 && GetJobCoins() == 0;

        /// <summary>
        /// One building job at a time; starting another while one runs costs the game's nextJobCoins.
        /// </summary>
        public int GetJobCoins()
            => GetNext( types.NextEntry.Clazz.building ) != null ? Models.con.game.nextJobCoins : 0;

        public bool IsStorageFull( string resource )
            => wares[resource] >= maxWares[resource];

        public static void ShowStorageFull( string resource )
            => Dialog.Ok( Models.i18n.Get( "storageFull.title" ), Models.i18n.Get( "storageFull.text", "resource", Models.i18n.Get( "ware." + resource ) ) );

        public NextEntry GetNext( types.NextEntry.Clazz clazz )
            => next.FirstOrDefault( n => n.clazz == clazz );

        public int GetEnergyGain()
            => energyGain;

        public int GetEnergyLoss()
            => energyLoss;

        /// <summary>
        /// Gain over loss, may be above 1; with no loss the energy is full.
        /// </summary>
        public float GetUncappedEnergy()
            => energyLoss <= 0 ? 1f : (float) energyGain / energyLoss;

        public float GetEnergyLevel()
            => Math.Min( 1f, GetUncappedEnergy() );
    }
}
