// Stand-in for Cinemachine's CinemachineStateDrivenCamera: a camera picked by its Animator's state; the Animator holds that state.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineStateDrivenCamera : MonoBehaviour
    {
    }
}
