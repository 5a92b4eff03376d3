/*
 * Shows a resource amount next to its optional icon.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using drataVio.core;
using models;

namespace prefabs {
	public class ResourceEntity : MonoBehaviour {

		#region inspector fields
		public Text			textNum;
		public Image		image;
		#endregion

		public void SetValue(int num, bool shortNum = true) {
			this.textNum.text = shortNum ? Utilities.ShortNum(num) : num.ToString("N0");
			// Zero hides the number and dims the icon to a faded white; positive amounts are white
			// and negative ones red.
			this.textNum.SetActive(num != 0);
			this.textNum.color = num > 0 ? VikColor.WHITE : VikColor.RED;
			if (this.image) {
				this.image.color = num != 0 ? VikColor.TRUE_WHITE : VikColor.TRUE_WHITE_A32;
			}
		}

	}
}
