/*
 * Builds the easter token text from the event's egg count and the user's progress toward the eggs
 * needed. Wording is singular or plural to match the count, and the feedback sound then plays.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs {
	public sealed class EasterTokenFeedback : AbstractFeedback<EasterTokenEvent> {
		public Text text;

		private EasterTokenEvent _event;

		public override AbstractFeedback InitFromEvent(EasterTokenEvent e) {
			this.SetData(e);
			return this;
		}

		private void SetData(EasterTokenEvent e) {
			this._event = e;
			this.text.text = Models.i18n.Get("easterEvent.text"
											, "title", Models.i18n.Get("easterEvent.title").Bold()
											, "eggs", GetEggsText(this._event.easterEggs, EggsType.ARTICLE)
											, "needed", GetNeededText());
			Sound.FEEDBACK.Play();
		}


		private string GetNeededText() {
			// The number of eggs still missing. Zero or less means the goal is met: 10 needed with
			// 12 held gives -2, which shows the ready text.
			int num = Models.user.easterEvent.eggsNeeded - Models.user.easterEvent.eggs;
			if (num <= 0) {
				return Models.i18n.Get("easterEvent.ready");
			}
			return Models.i18n.Get("easterEvent.needed", "needed", GetEggsText(num, EggsType.NUMBER));
		}


		private string GetEggsText(int num, EggsType eggsType) {
			// Only a count of exactly 1 uses a singular key, with or without an article; 0 and
			// every other count use the plural key with the number.
			if (num == 1) {
				return Models.i18n.Get(eggsType == EggsType.ARTICLE ? "easterEvent.token.article" : "easterEvent.token.number.sg");
			}
			return Models.i18n.Get("easterEvent.token.number.pl", "num", num);
		}


		private enum EggsType { ARTICLE, NUMBER };
	}
}
