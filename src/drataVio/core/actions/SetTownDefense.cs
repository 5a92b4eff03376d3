/*
 * Builds the "setTownDefense" user action, tied to the pressed button, whose result is read as
 * GetBattleInfo.Result.
 */
using System.Collections.Generic;

namespace drataVio.core.actions
{
    public class SetTownDefense : AbstractUserAction<GetBattleInfo.Result>
    {
        public SetTownDefense(
            ActionButton button,
            Dictionary<string, int> _units,
            Dictionary<string, int> _positions,
            string[] _boosters) : base("setTownDefense", button)
        {
            // Units, positions and boosters are serialized together into one string under the
            // single field "params".
            AddField("params", JsonHelper.Serialize(new
                {
                    units = _units,
                    positions = _positions,
                    boosters = _boosters
                }
            ));
        }
    }
}
