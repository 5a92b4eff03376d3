using scene;
using UnityEngine;
using UnityStandardAssets.Cameras;

namespace drataVio.town {
    /// <summary>
    /// The town's camera. The defence state sways it by hand once its pan is over
    /// (EnableHandheldCam, invoked by name); visits and the intro hide layers from it.
    /// </summary>
    public class TownCameraController : PanCameraController {
        public static readonly CameraState STATE_DEFAULT = new CameraState {
            position = new Vector3(0, 40, -40), rotation = new Vector3(45, 0, 0), zoom = 40
        };

        /// <summary>
        /// Close to the wall; the slower pan (2 s) is also the delay of the hand-held sway.
        /// </summary>
        public static readonly CameraState STATE_BATTLE_DEFENSE = new CameraState {
            position = new Vector3(0, 12, -30), rotation = new Vector3(20, 0, 0), zoom = 50, animationSpeed = 0.5
        };

        private void EnableHandheldCam() {
            camera.GetComponent<HandHeldCam>().enabled = true;
        }

        public void IgnoreLayers(string[] layers) {
            camera.cullingMask &= ~LayerMask.GetMask(layers);
        }

        public void UnignoreLayers(string[] layers) {
            camera.cullingMask |= LayerMask.GetMask(layers);
        }
    }
}
