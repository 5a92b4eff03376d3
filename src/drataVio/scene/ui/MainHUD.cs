/*
 * Switches the main HUD panels on or off from a HUDPart flag set and remembers the last set shown.
 * STANDARD_VIEW is the usual combination.
 */
using drataVio.core;
using drataVio.models;
using prefabs;
using prefabs.ui.hud;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.scene.ui {
	public class MainHUD : MonoBehaviour {
		public static readonly HUDPart STANDARD_VIEW = HUDPart.RESOURCES | HUDPart.WARES | HUDPart.SIDEBAR
			| HUDPart.NEXT_LIST | HUDPart.STEADY;

		public HudResources resources;
		public HudWares wares;
		public HudSidebar sidebar;
		public HudSteady steady;
        public HudGroupWarCountdown gwCountdown;
        public HudGroupWarStandings gwStandings;

        HUDPart _currentParts;
        public HUDPart current { get { return _currentParts; } }

        /// <summary>
        /// Each panel follows its own flag through Has, so passing RESOURCES also activates the
        /// sidebar. NEXT_LIST and LEVEL have no panel in this method.
        /// </summary>
        public void Show(HUDPart parts) {
            resources.SetActive(parts.Has(HUDPart.RESOURCES));
            wares.SetActive(parts.Has(HUDPart.WARES));
            sidebar.SetActive(parts.Has(HUDPart.SIDEBAR));
            steady.SetActive(parts.Has(HUDPart.STEADY));
            gwCountdown.SetActive(parts.Has(HUDPart.GW_COUNTDOWN));
            gwStandings.SetActive(parts.Has(HUDPart.GW_STANDINGS));

            _currentParts = parts;
        }

        void PrepareIntroComponents(Transform parent, bool introActive)
        {
            // Iterating a Transform visits only its direct children. Each child carrying
            // DisableDuringIntro is hidden while the intro is active and shown otherwise.
            foreach(Transform child in parent) {
                if (child.GetComponent<DisableDuringIntro>()) {
                    child.gameObject.SetActive(!introActive);
                }
            }
        }

    }
}
