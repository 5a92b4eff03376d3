/*
 * World-space label that faces the camera and shows either the building level or an upgrade
 * percentage with an upgrade icon.
 */
using drataVio.core;
using drataVio.models.types;

using UnityEngine;
using UnityEngine.UI;

namespace town.building {

	public class BuildingUIHandler : MonoBehaviour {
		public Text info;
		public Image upgrade;

		private const int INFO_LEVEL_FONTSIZE = 60;

		private const int INFO_UPGRADE_FONTSIZE = 40;

		private void Awake() {
			// LookAt points the label's forward axis at the camera. The 180° turn brings its front
			// to the camera. This is set once only.
			transform.LookAt(Camera.main.transform);
			transform.Rotate(Vector3.up, -180);
		}

		public void ShowLevel(int level) {
			// With the level setting off, the label is hidden instead.
			if (!Settings.BUILDING_LEVEL.IsEnabled()) {
				Hide();
				return;
			}

			info.resizeTextMaxSize = INFO_LEVEL_FONTSIZE;
			// Level 0 shows empty text.
			info.text = (level == 0) ? "" : level.ToString();
			info.SetActive(true);
			upgrade.SetActive(false);
		}

		public void Upgrade(double progress) {
			info.resizeTextMaxSize = INFO_UPGRADE_FONTSIZE;
			info.text = progress.ToString("P0");
			info.SetActive(true);
			upgrade.SetActive(true);
		}

		public void Hide() {
			info.SetActive(false);
			upgrade.SetActive(false);
		}
	}
}
