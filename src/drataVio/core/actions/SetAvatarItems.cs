using System.Collections.Generic;
using System.Linq;
using drataVio.models;
using drataVio.models.types;

namespace drataVio.core.actions
{
    /// <summary>
    /// Wears the given items, one per slot (sent as their ids joined by dots); items not owned yet
    /// are bought.
    /// </summary>
    public sealed class SetAvatarItems : AbstractUserAction<DefaultResult>
    {
        public SetAvatarItems(ActionButton button, Dictionary<Slot, Constants.AvatarItem> items) : base("setAvatarItems", button)
        {
            AddField("items", string.Join(".", items.Values.Select(i => i.id)));
        }
    }
}
