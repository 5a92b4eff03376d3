using System.Collections.Generic;
using drataVio.models;
using drataVio.models.types;
using drataVio.models.types.AvatarItem;

namespace prefabs.profile
{
    /// <summary>
    /// The large avatar of the avatar page, drawn from one item per slot.
    /// </summary>
    public class AvatarImage : AbstractAvatarImage
    {
        public void SetData(Dictionary<Slot, Constants.AvatarItem> items)
        {
            // A new array each time: SetAllImages keeps it to compare with the next call.
            var values = new int[(int) Slot.frame + 1];
            foreach (var item in items.Values)
            {
                values[(int) item.slot] = item.id;
            }
            SetAllPositions(items[Slot.face].sex == Sex.male ? AvatarItemPositions.logoMale : AvatarItemPositions.logoFemale);
            SetAllImages(values);
        }
    }
}
