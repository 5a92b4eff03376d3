// Stand-in for UnityEngine's CanvasGroup.
namespace UnityEngine
{
    /// <summary>Fades its subtree; when not interactable, the selectables below it ignore taps.</summary>
    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;

        public float alpha { get => m_Alpha; set => m_Alpha = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }
}
