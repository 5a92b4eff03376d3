// Stand-in for Unity Standard Assets' ScreenOverlay: a texture blended over the camera image; here only its settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ScreenOverlay : MonoBehaviour
    {
        public float intensity = 1f;
        public Texture2D texture;
    }
}
