// Stand-in for UnityEngine.UI's LayoutGroup and VerticalLayoutGroup.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Lays out its children; nothing is drawn, so it only marks the container.</summary>
    public abstract class LayoutGroup : UIBehaviour { }

    public class VerticalLayoutGroup : LayoutGroup { }
}
