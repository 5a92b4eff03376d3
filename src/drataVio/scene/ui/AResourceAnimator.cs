/*
 * Shows a signed resource change on a flyer: ShortNum text, green for gains and red for losses,
 * with the flyer switched off before the change and on after it; zero shows nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using models;
using drataVio.core;
using drataVio.models;

namespace drataVio.scene.ui {
	public abstract class AResourceAnimator : MonoBehaviour {
		protected void AnimateResourceFlyer(ResourceFlyer flyer, int value)
		{
			if (value == 0) return;
			flyer.SetActive(false);
			Text text = flyer.flyerText;
			text.text = Utilities.ShortNum(value, true);
			text.color = value > 0 ? VikColor.GREEN : VikColor.RED;
			flyer.SetActive(true);
		}
	}
}
