/*
 * Shows a single upgrade cost or duration in one text field.
 */
using drataVio.core;
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
	public class UpgradeResource : MonoBehaviour {

		#region Inspector fields
		public Text _textCosts;
		#endregion

		public void SetValues(int price, int stock) {
			int result = stock - price;
			this._textCosts.text = price.ToString("N0");
			// Red marks a price the stock can't cover: price 500 with stock 300 gives -200.
			this._textCosts.color = (result < 0) ? VikColor.RED : VikColor.WHITE;
		}

		public void SetTime(int val) {
			this._textCosts.text = Utilities.FormatTime(val);
			this._textCosts.color = VikColor.WHITE;
		}

		public void SetBuildingTime(int val) {
			this._textCosts.text = Utilities.FormatTime(val);
			// The building time turns red whenever the town's job coin value is positive.
			this._textCosts.color = Models.town.GetJobCoins() > 0 ? VikColor.RED : VikColor.WHITE;
		}

	}
}
