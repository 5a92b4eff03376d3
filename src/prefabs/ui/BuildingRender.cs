using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui
{
    /// <summary>
    ///     Special render target to show buildings from some different point of view
    /// </summary>
    public class BuildingRender : MonoBehaviour
    {
        public int renderTexWidth = 410;
        public int renderTexHeight = 320;

        /// <summary>
        ///     Target camera where we wanna render
        /// </summary>
        public Camera cam;

        /// <summary>
        ///     Target camera for depth where we wanna render
        /// </summary>
        public Camera depthCam;

        /// <summary>
        ///     Raw image which uses render texture as source and should display final Building
        /// </summary>
        public RawImage display;

        /// <summary>
        ///     Building type which should try to display. If empty, no building will be processed
        /// </summary>
        public string buildingType;

        /// <summary>
        ///     Texture to render into
        /// </summary>
        private RenderTexture _renderTex;

        /// <summary>
        ///     Separated texture to render the camera which is responsible for depth
        /// </summary>
        private RenderTexture _depthRenderTex;

        ///<summary>
        /// Keeping controller with all information about template or building
        /// which should be displayed
        ///</summary>
        private global::town.building.BuildingController _buildingController;

        #region InitUI
        private void Awake() {
            // The depth texture is a quarter size: 410x320 gives 102x80.
            _renderTex = drataVio.core.Utilities.CreateRgbaRenderTexture(renderTexWidth, renderTexHeight, 16);
            _depthRenderTex = drataVio.core.Utilities.CreateDepthRenderTexture(renderTexWidth / 4, renderTexHeight / 4, 24);

            cam.targetTexture = _renderTex;
            depthCam.targetTexture = _depthRenderTex;

            display.texture = _renderTex;

            // An empty name skips setup, so the building must then come from SetModel.
            if (!string.IsNullOrEmpty(buildingType))
                SetModel(drataVio.models.Models.town.buildings[buildingType], false);
        }
        #endregion
        #region OnDestroy
        /// <summary>
        /// On hide, the building controller gets Register called so the town uses it again.
        /// </summary>
        private void OnDisable() {
            if (_buildingController)
                _buildingController.Register();
        }

        /// <summary>
        /// The textures are released and destroyed with the preview.
        /// </summary>
        private void OnDestroy() {
            _renderTex.Release();
            _depthRenderTex.Release();
            Destroy(_renderTex);
            Destroy(_depthRenderTex);
        }
        #endregion
        
        // ----------------------------

        /// <summary>
        ///     Sets new normal building for display.
        ///     IF showNext is true, next level of this building will be displayed
        /// </summary>
        public void SetModel(drataVio.models.Town.Building building, bool showNextLevel) {
            // Matches a town building controller by name; if none is found the call does nothing
            // and the camera is left unchanged.
            _buildingController =
                scene.Controllers.town.buildingControllers.FirstOrDefault(x => x.name == building.type);
            if (!_buildingController) return;

            // Level is at least 1 and at most the configured max; e.g. level 0 shows 1, and next
            // at max stays at max.
            var showLevel = Math.Max(1, showNextLevel ? building.level + 1 : building.level);

            _buildingController.Unhover();
            _buildingController.SetSimple(Math.Min(showLevel,
                building.GetCon().maxLevel));

            _buildingController.GetCurrentRenderCamDefinition().ApplyTo(this.cam, this.depthCam);
        }
    }
}
