/*
 * Fills an achievement popup from an achievement event. The achievement's constants entry, read at
 * the achievement's stage, gives the icon, title, description, coin reward and score text. The
 * feedback sound then plays.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.types;
using scene;
using scene.audio;
using UnityEngine.UI;

namespace prefabs {
	public sealed class AchievementFeedback : AbstractFeedback<AchievementEvent> {
		public Image icon;
		public Text header;
		public Text description;
		public Text coins;
		public Text points;
		public Image coinsIcon;


		public override AbstractFeedback InitFromEvent(AchievementEvent e) {
			this.SetData(e.achievement);
			return this;
		}


		private void SetData(Achievement achievement) {
			Constants.Achievement con = achievement.GetCon();
			int coinAmt = con.GetReward(achievement.stage);
			string scoreText = con.GetScoreText(achievement.stage);
			this.icon.sprite = con.GetIcon();
			this.header.text = con.GetTitle(achievement.stage);
			this.description.text = con.GetDescription(achievement.stage);
			// The coin icon and amount show only for a positive reward, but the text is always
			// written; N0 adds group separators and no decimals.
			this.coinsIcon.SetActive(coinAmt > 0);
			this.coins.SetActive(coinAmt > 0);
			this.coins.text = coinAmt.ToString("N0");
			this.points.SetActive(con.GetScore(achievement.stage) > 0);
			this.points.text = scoreText;
			Sound.FEEDBACK.Play();
		}
	}
}
