/*
 * Shows a challenge rank-up popup: a localized title, bonus text built from the new rank, the rank
 * number and its icon, then the feedback sound.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.types;
using scene;
using scene.audio;
using UnityEngine.UI;

namespace prefabs {
	public sealed class ChallengeRankUpFeedback : AbstractFeedback<ChallengeRankUpEvent> {

		public Image rankIcon;
		public Text rankText;
		public Text titleText;
		public Text bonusText;
		
		public override AbstractFeedback InitFromEvent(ChallengeRankUpEvent e) {
			this.SetData(e.newRank);
			return this;
		}

		private void SetData(int newRank) {
			this.titleText.text = Models.i18n.Get("challenge.rankUp");
			this.bonusText.text = Models.i18n.Get("challenge.rankBonus", "bonus", newRank);

			this.rankText.text = newRank.ToString();
			// Icons are keyed by the rank rounded down to a multiple of ten, so rank 27 uses key
			// 20 and ranks 1 to 9 use key 0.
			this.rankIcon.sprite = ResourceHolder.challengeRanksNamed[newRank - newRank%10];
			Sound.FEEDBACK.Play();
		}
	}
}
