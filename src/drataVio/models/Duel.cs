/*
 * Holds a duel's opponent, units, positions, wares and skin, and finds its running battle in the
 * map model under the single fixed duel sector ID.
 */
using System.Collections.Generic;
using drataVio.models.profiles;
using drataVio.models.types;

namespace drataVio.models {
    public sealed class Duel {
        public IUserProfileable opponent;
        public Dictionary<string, int> units;
        public Dictionary<string, int> positions;
        public Ware wares;
        public string skin;

        public bool IsBattleActive()
            => Models.map.activeBattles.ContainsKey( Constants.Sector.DUEL_SECTOR_ID );

        public Map.ActiveBattle GetActiveBattle() =>
            !IsBattleActive() ? null : Models.map.activeBattles[Constants.Sector.DUEL_SECTOR_ID];
    }

}
