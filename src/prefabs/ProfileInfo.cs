/*
 * A three-line text panel: Show writes all three texts and activates the object, while Hide only
 * deactivates it and keeps the last texts.
 */
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
	public class ProfileInfo : MonoBehaviour {

		#region public fields

		public Text	top;
		public Text	middle;
		public Text	bottom;

		#endregion


		#region Unity component API

		public void Show(string topText, string middleText, string bottomText) {
			this.top.text		= topText;
			this.middle.text	= middleText;
			this.bottom.text	= bottomText;
			this.SetActive(true);
		}


		public void Hide() {
			this.SetActive(false);
		}

		#endregion
	}
}
