// Stand-in for Unity Standard Assets' HandHeldCam: a hand-held camera sway, here only its enabled flag.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class HandHeldCam : MonoBehaviour
    {
    }
}
