/*
 * Chooses the battle camera mode by writing the mode's integer value into the animator parameter
 * "cameraMode". The Cinemachine state-driven camera switches virtual cameras on animator state, so
 * the enum values must match the animator's transition conditions.
 */
using Cinemachine;
using scene;
using UnityEngine;

namespace battle
{
    public class StatefulCameraController : MonoBehaviour
    {
        private const string CAM_MODE = "cameraMode";

        [SerializeField]
        private CinemachineStateDrivenCamera _cam;
        [SerializeField]
        private Animator _anim;
        
        public void SetCameraMode(CameraMode camMode)
        {
            // The enum is cast to its integer value, so reordering CameraMode would change which
            // animator state each mode selects.
            _anim.SetInteger(CAM_MODE, (int) camMode);
        }
    }
}
