// Stand-in for Cinemachine's CinemachineBrain: the camera component that follows the live virtual camera; here only switched on and off.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
    }
}
