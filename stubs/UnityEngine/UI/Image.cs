// Stand-in for UnityEngine.UI's Image.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        /// <summary>
        /// Only stored; Unity's Image also redraws on a new sprite.
        /// </summary>
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        /// <summary>Kept within [0, 1].</summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }
}
