// Stand-in for UnityEngine.UI's RawImage.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        /// <summary>
        /// Only stored; Unity's RawImage also redraws on a new texture.
        /// </summary>
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }
}
