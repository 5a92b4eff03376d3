using drataVio.models;
using UnityEngine.UI;

namespace prefabs.group
{
    /// <summary>
    /// A clan's war record: the wars fought and won.
    /// </summary>
    public class GroupWarInfo : UnityEngine.MonoBehaviour
    {
        public Text total;
        public Text won;

        public void Init(Group group)
        {
            total.text = group.groupWarsTotal.ToString("N0");
            won.text = group.groupWarsWon.ToString("N0");
        }
    }
}
