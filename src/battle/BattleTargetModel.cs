/*
 * Describes the opponent to attack: the sector, the profile, unit counts and positions keyed by
 * string, and a skin. Values are set only in the constructors. The general constructor takes all
 * parts and sets originalBattleID to 0. The revenge constructor fixes the sector to the revenge
 * sector and takes everything else from the Revenge. BattleController.GetBattleStart routes a
 * target by its sectorID.
 */
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using scene;
using System.Collections.Generic;

namespace battle
{
    public sealed class BattleTargetModel
    {
        public int sectorID { get; private set; }
        public IProfile profile { get; private set; }
        public Dictionary<string, int> units { get; private set; }
        public Dictionary<string, int> positions { get; private set; }
        public string skin { get; private set; }

        /// <summary>
        /// for revenges
        /// </summary>
        public int originalBattleID { get; private set; }


        /// <summary>
        /// The dictionaries are stored as given, not copied, so later changes by the caller show
        /// through this model.
        /// </summary>
        public BattleTargetModel(int sectorID, IProfile profile, Dictionary<string, int> units, Dictionary<string, int> positions, string skin)
        {
            originalBattleID = 0;

            this.sectorID = sectorID;
            this.profile = profile;
            this.units = units;
            this.skin = skin;
            this.positions = positions;
        }

        /// <summary>
        /// Because the sector is fixed to REVENGE_SECTOR_ID, these targets always take the revenge
        /// branch when routed.
        /// </summary>
        public BattleTargetModel(Revenge revenge)
        {
            sectorID = Constants.Sector.REVENGE_SECTOR_ID;
            originalBattleID = revenge.battleID;

            profile = revenge.opponent;
            units = revenge.units;
            positions = revenge.positions;
            skin = revenge.skin;
        }

        public override string ToString()
        {
            // Prints only the sector and profile, leaving out the unit and position dictionaries.
            return "battleTargetModel(" + sectorID + ", " + profile + ")";
        }
    }
}
