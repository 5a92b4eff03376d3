/*
 * Turns on depth-texture rendering for the assigned camera. If the device cannot render
 * Depth-format textures, it deactivates the whole object instead. ExecuteInEditMode makes this
 * check also run in the editor.
 */
using UnityEngine;

namespace scene
{
	[ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class BuildingDepthRenderCam : MonoBehaviour
    {
        public Camera cam;

        private void Start()
        {
            if (!SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth))
            {
                gameObject.SetActive(false);
                return;
            }

            cam.depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
