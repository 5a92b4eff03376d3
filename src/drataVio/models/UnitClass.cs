using System;
using System.Linq;
using drataVio.models.types;

namespace drataVio.models {
    /// <summary>
    /// Battle or defence units of the town: how many it has, trains and may still recruit.
    /// </summary>
    public sealed class UnitClass {
        public static readonly UnitClass BATTLE = new UnitClass( "battle", "barracks", types.NextEntry.Clazz.unitBattle );
        public static readonly UnitClass DEFENSE = new UnitClass( "defense", "defense", types.NextEntry.Clazz.unitDefense );

        public readonly string clazz;
        private readonly string _building;
        private readonly types.NextEntry.Clazz _next;

        private UnitClass( string clazz, string building, types.NextEntry.Clazz next ) {
            this.clazz = clazz;
            _building = building;
            _next = next;
        }

        private Constants.Unit[] Units
            => clazz == "battle" ? Models.con.battleUnits : Models.con.defenseUnits;

        /// <summary>
        /// Units of this class the town has now.
        /// </summary>
        public int GetUnitCount()
            => Units.Sum( u => Models.town.units.TryGetValue( u.type, out var n ) ? n : 0 );

        /// <summary>
        /// Units in the running training of this class, 0 if none.
        /// </summary>
        public int GetNextUnitCount()
            => Models.town.GetNext( _next )?.num ?? 0;

        /// <summary>
        /// Room left in the building's capacity (its primary effect) after the units had and in
        /// training.
        /// </summary>
        public int GetRecruitableUnitCount()
            => Models.town.buildings.TryGetValue( _building, out var b ) ? Math.Max( 0, b.primaryEffect - GetUnitCount() - GetNextUnitCount() ) : 0;

        public Constants.Unit GetFirstUnit()
            => Units[0];

        public override string ToString()
            => clazz;
    }
}
