/*
 * Wraps an upgrade button, passing interactability through and setting its label and colour: green
 * for the default style and gold for coins.
 */
using drataVio.models;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
	public class UpgradeButton2 : MonoBehaviour {
		#region inspector fields
		public Button button;
		public Image image;
		public Text label;
		#endregion

		public bool interactable { get { return this.button.interactable; } set { this.button.interactable = value; } }

		public void SetLabel(string labelText) {
			// The label text, like the colour in SetStyle, is assigned only when it changes, which
			// avoids needless UI writes.
			if (labelText != this.label.text) {
				this.label.text = labelText;
			}
		}

		public void SetStyle(Style style) {
			var color = style == Style.DEFAULT ? VikColor.GREEN : VikColor.GOLD;
			if (color != this.image.color) {
				this.image.color = color;
			}
		}

		public enum Style { DEFAULT, COINS };
	}
}
