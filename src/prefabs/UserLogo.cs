/*
 * Throws on wake if no button is assigned; otherwise it scales the avatar logo to fit this rect
 * and applies the shared default button colours.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;
using scene.ui;

namespace prefabs {
	public class UserLogo : MonoBehaviour {
		[SerializeField]
		private AvatarLogo _avatarLogo;

		[SerializeField]
		private Button _button;


		private void Awake() {
			if (!this._button) {
				throw new System.InvalidOperationException("no button for UserLogo = " + this.gameObject.GetPath());
			}
			Logo.ScaleToParent(transform, this._avatarLogo.transform);
			this._button.colors = UiController.DEFAULT_COLORS;
		}
	}
}
