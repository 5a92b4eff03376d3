// Stand-in for Unity Standard Assets' BlurOptimized image effect: a camera component switched on and off; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { }
}
