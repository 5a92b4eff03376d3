using UnityEngine;

namespace prefabs.ui
{
    /// <summary>
    ///     Component for any camera to mark where camera has to stand for different entities
    /// </summary>
    public class RenderCamDefinition : MonoBehaviour
    {
        /// <summary>
        ///     Small object to reference position and rotation
        /// </summary>
        public Transform positionAndRotation;

        /// <summary>
        ///     Near clipping plane to show object nicely
        /// </summary>
        public float nearClipPlane = 1;

        /// <summary>
        ///     Applies current camera settings to other camera
        /// </summary>
        /// <param name="renderCam">First camera to copy into</param>
        /// <param name="renderDepthCam">Second camera to copy into</param>
        public void ApplyTo(Camera renderCam, Camera renderDepthCam)
        {
            // The depth camera gets only the clip plane, not position or rotation.
            renderCam.transform.position = positionAndRotation.position;
            renderCam.transform.rotation = positionAndRotation.rotation;
            renderCam.nearClipPlane = nearClipPlane;

            renderDepthCam.nearClipPlane = nearClipPlane;
        }
    }
}
