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
