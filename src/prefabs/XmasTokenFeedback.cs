/*
 * Reports collected Xmas stars. The text combines the bold event title, the stars just gained from
 * the event, and either how many stars are still needed or a ready message. That last part is
 * computed from the user's xmasEvent totals.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class XmasTokenFeedback : AbstractFeedback<XmasTokenEvent>
    {
        public Text text;

        /// <summary>
        /// Chooses the wording for exactly one star: ARTICLE for the gained-stars phrase, NUMBER
        /// for the needed count.
        /// </summary>
        private enum StarsType { ARTICLE, NUMBER }

        public override AbstractFeedback InitFromEvent(XmasTokenEvent e)
        {
            SetData(e);
            return this;
        }

        private void SetData(XmasTokenEvent e)
        {
            // A result of zero or less means the goal is reached and the ready text is used. For
            // example, 12 stars against 10 needed gives -2.
            var starsNeeded = Models.user.xmasEvent.starsNeeded - Models.user.xmasEvent.stars;
            string needed;
            if (starsNeeded > 0)
            {
                needed = Models.i18n.Get("xmasEvent.needed", "needed", GetStarsText(starsNeeded, StarsType.NUMBER));
            }
            else
            {
                needed = Models.i18n.Get("xmasEvent.ready");
            }
            text.text = Models.i18n.Get("xmasEvent.text", "title", Models.i18n.Get("xmasEvent.title").Bold(), "stars", GetStarsText(e.xmasStars, StarsType.ARTICLE), "needed", needed);
            Sound.FEEDBACK.Play();
        }

        private string GetStarsText(int num, StarsType starsType)
        {
            if (num == 1)
            {
                if (starsType ==  StarsType.ARTICLE)
                    return Models.i18n.Get("xmasEvent.stars.article");
                return Models.i18n.Get("xmasEvent.stars.number.sg");
            }
            // Any count other than 1, including 0, uses the plural key with num. StarsType only
            // matters for a single star.
            return Models.i18n.Get("xmasEvent.stars.number.pl", "num", num);
        }
    }
}
