using drataVio.models.profiles;
using scene.audio;
using UnityEngine.UI;

namespace prefabs.group
{
    /// <summary>
    /// One clan of a search: emblem, name with tag and number of members; a tap shows its profile.
    /// </summary>
    public class GroupListEntry : InfiniteScroller<IGroupProfile>.Entry
    {
        public Logo logo;
        public Text groupName;
        public Text members;

        private IGroupProfile _data;

        public override void SetData(IGroupProfile data)
        {
            _data = data;
            logo.SetData(data, false);
            groupName.text = GroupHelpers.GroupText(data);
            members.text = data.numMembers.ToString();
        }

        public void OnClick()
        {
            Sound.WINDOW_OPEN.Play();
            GroupHelpers.DisplayProfile(_data);
        }
    }
}
