using drataVio.core;
using prefabs.chat;
using scene;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace prefabs.ui
{
    // -----------------------------
    // Sub Objects
    // -----------------------------

    /// <summary>
    /// Freezes the current town or map camera into a blurred image while windows are open
    /// </summary>
    public sealed class Switcher : MonoBehaviour
    {
        public CanvasGroup mainHud;
        public Canvas content;
        
        public SwitcherCam townCam;
        public SwitcherCam mapCam;

        public RawImage renderTarget;

        private bool _off;
        private SwitcherCam _currentCam;
        private RenderTexture _rt;
        private Rect _originalRect;

        private void Awake() {
            _off = false;
            // Sized to the screen at Awake; later resolution changes do not resize it.
            _rt = new RenderTexture(Screen.width, Screen.height, 24);
        }

        /// <summary>
        /// Maybe toggles switcher, depending on who is active at the moment.
        /// It shows if town or map is current and available scene and no fullscreen is currently opened.
        /// If some fullscreen is active, disables switcher to unfocus content and reduce render.
        /// </summary>
        public static void MaybeToggle() {
            
            // Blur takes over when a window or a non-chat fullscreen is visible; the window canvas
            // is enabled only while no such fullscreen covers it.
            var switcher = scene.GameController.instance.switcher;
            var fullscreenOpen = Fullscreen.IsVisible() && !Fullscreen.IsShowing<ChatPageController>();

            
            var isWindow = Window.IsVisible();
            switcher.content.enabled = isWindow && !fullscreenOpen;

            if (fullscreenOpen == false && isWindow == false) {
                switcher.CameraOn();
            }
            else {
                switcher.CameraOff();
            }
        }
        
        /// <summary>
        /// Guarded so the original rect is saved only once; a second call would store Rect.zero and
        /// lose the real rect.
        /// </summary>
        private void CameraOff() {
            if (_off) return;

            this.mainHud.alpha = 0;
            this.mainHud.interactable = false;
            // The camera is chosen here and kept, so CameraOn restores the same one even if the
            // scene changed.
            _currentCam = scene.Controllers.town.IsActive() ? townCam : mapCam;
            this._originalRect = _currentCam.camera.rect;
            RenderToSwitcherImage();
            
            renderTarget.SetActive();

            // A zero rect stops live rendering while the frozen image is shown.
            _currentCam.camera.rect = Rect.zero;
            if (_currentCam.depthCam)
                _currentCam.depthCam.rect = Rect.zero;

            this._off = true;
        }

        private void CameraOn() {
            if (!_off) return;
            _currentCam.camera.rect = _originalRect;
            if (_currentCam.depthCam)
                _currentCam.depthCam.rect = _originalRect;

            this.renderTarget.SetActive(false);
            this.mainHud.alpha = 1;
            this.mainHud.interactable = true;
            _off = false;
        }

        /// <summary>
        /// Renders one blurred frame into the texture, then resets the target and the blur so live
        /// rendering is normal.
        /// </summary>
        private void RenderToSwitcherImage() {
            _currentCam.cameraBlur.enabled = true;
            _currentCam.camera.targetTexture = this._rt;
            RenderTexture.active = this._rt;
            _currentCam.camera.Render();
            this.renderTarget.texture = this._rt;
            _currentCam.camera.targetTexture = null;
            RenderTexture.active = null;
            _currentCam.cameraBlur.enabled = false;
        }
    }

    /// <summary>
    /// Small Component, which keeps information for switcher about camera setup
    /// </summary>
    public class SwitcherCam : MonoBehaviour {
        public Camera camera;
        public Camera depthCam;
        public BlurOptimized cameraBlur;
    }
}
