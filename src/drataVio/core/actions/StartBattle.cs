/*
 * Builds the "startBattle" user action, tied to the pressed button, whose result is read as
 * GetBattleInfo.Result.
 */
using System.Collections.Generic;

namespace drataVio.core.actions
{
    public sealed class StartBattle : AbstractUserAction<GetBattleInfo.Result>
    {
        public StartBattle(
            ActionButton button,
            int _sectorID,
            Dictionary<string, int> _units,
            Dictionary<string, int> _positions,
            string[] _boosters,
            int _defenderUserID,
            int _originalBattleID) : base("startBattle", button)
        {
            // Sector, army layout, boosters, defender and original battle ids are serialized
            // together as one string under the single field "params", rather than as separate
            // fields.
            AddField("params", JsonHelper.Serialize(new
                {
                    sectorID = _sectorID,
                    units = _units,
                    positions = _positions,
                    boosters = _boosters,
                    defenderUserID = _defenderUserID,
                    originalBattleID = _originalBattleID
                }
            ));

        }
    }
}
