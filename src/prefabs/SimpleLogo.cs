/*
 * Draws a group logo from a sign index and two colour indices, given directly or parsed from a
 * profile's image string. When a button is assigned, it is linked to the group's profile.
 */
using drataVio.models;
using drataVio.models.profiles;
using scene.audio;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
	public class SimpleLogo : MonoBehaviour {

		#region inspector fields

		public Image shield;
		public Image sign;
		public Button profilButton;

		#endregion


		#region public API

		public void SetData(int signId, int shieldColorId, int signColorId) {
			this.sign.sprite = scene.ResourceHolder.logoGroupSignsNamed[signId];
			this.shield.color = Group.LOGO_COLOR[shieldColorId];
			this.sign.color = Group.LOGO_COLOR[signColorId];
		}


		public void SetData(IGroupProfile profile) {
			try {
				// The image must hold at least three dot-separated integers, so "3.0.5" gives sign
				// 3, shield colour 0 and sign colour 5. Extra parts are ignored, and any parse or
				// lookup error is rethrown as an ArgumentException.
				var tokens = profile.image.Split('.');
				this.SetData(int.Parse(tokens[0]), int.Parse(tokens[1]), int.Parse(tokens[2]));
			}
			catch (Exception e) {
				throw new ArgumentException("cannot parse '" + profile.image + "' - " + e.Message);
			}
			if (!this.profilButton) {
				return;
			}
			this.profilButton.onClick.RemoveAllListeners();
			this.profilButton.onClick.AddListener(() => {
				Sound.WINDOW_OPEN.Play();
				GroupHelpers.DisplayProfile(profile);
			});
			this.profilButton.interactable = true;
		}

		#endregion
	}
}
