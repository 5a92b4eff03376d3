/*
 * Builds the "setTraining" user action, which sends the whole unit-training dictionary serialized
 * into the single "params" field.
 */
using System.Collections.Generic;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class SetTraining : AbstractUserAction<DefaultResult>
    {
        public SetTraining(
            ActionButton button,
            Dictionary<string, Town.UnitTraining> training) : base("setTraining", button)
        {
            AddField("params", JsonHelper.Serialize(training));
        }
    }
}
