/*
 * Announces an expired duration item. The item type picks a localized title, bolded inside the
 * header, and the icon sprite. The message shows the end time, converted to local time and phrased
 * naturally, and then the feedback sound plays.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene;
using scene.audio;
using UnityEngine.UI;

namespace prefabs {
	public sealed class DurationItemExpiredFeedback : AbstractFeedback<DurationItemExpiredEvent> {

		public Image itemIcon;
		public Text titleText;
		public Text textText;

		public override AbstractFeedback InitFromEvent(DurationItemExpiredEvent e) {
			this.SetData(e.type, e.dtEnd);
			return this;
		}

		private void SetData(string type, System.DateTime dtEnd) {
			this.titleText.text = Models.i18n.Get("durationItemExpired.header", "type", Models.i18n.Get("shop_items_duration_title_" + type).Bold());
			this.textText.text = Models.i18n.Get("durationItemExpired.message", "dtEnd", Utilities.GetNaturalTime(dtEnd.ToLocalTime()));

			this.itemIcon.sprite = ResourceHolder.durationIconsNamed[type];
			Sound.FEEDBACK.Play();
		}
	}
}
