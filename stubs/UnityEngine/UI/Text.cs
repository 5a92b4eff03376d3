// Stand-in for UnityEngine.UI's Text.
namespace UnityEngine.UI
{
    /// <summary>
    /// Values are only stored; Unity's Text redraws on each change.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] int m_ResizeTextMaxSize = 40;

        /// <summary>Null reads back as "".</summary>
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public int resizeTextMaxSize { get => m_ResizeTextMaxSize; set => m_ResizeTextMaxSize = value; }
    }
}
