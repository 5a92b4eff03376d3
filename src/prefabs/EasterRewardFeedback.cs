/*
 * Shows an easter reward popup; the reward gives both the sprite and the text, and the feedback
 * sound plays once both are set.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs {
	public sealed class EasterRewardFeedback : AbstractFeedback<EasterRewardEvent> {
		public Text text;
		public Image image;

		
		public override AbstractFeedback InitFromEvent(EasterRewardEvent e) {
			this.Init(e);
			return this;
		}

		private void Init(EasterRewardEvent e) {
			this.image.sprite = e.reward.GetSprite();
			this.text.text = e.reward.GetFeedbackText();

			Sound.FEEDBACK.Play();
		}
	}
}
