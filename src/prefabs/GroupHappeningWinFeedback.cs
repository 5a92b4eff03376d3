/*
 * Shows a group happening result. InitFromEvent passes the event's type, place, coins and score to
 * SetData. SetData builds a localized rich-text message, shows the coin amount, activates one
 * placement badge and plays the feedback sound.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class GroupHappeningWinFeedback : AbstractFeedback<GroupHappeningWinEvent>
    {
        public Text message;
        public Text amount;
        public GameObject first;
        public GameObject second;
        public GameObject third;
        public GameObject topten;

        public override AbstractFeedback InitFromEvent(GroupHappeningWinEvent e)
        {
            SetData(e.type, e.pos, e.coins, e.score);
            return this;
        }

        private void SetData(string type, int place, int coins, int score)
        {
            // The header joins the happening end text and the group happening title, all bold. In
            // the winner text, coins and place are bold and the score is tinted with a hex color.
            message.text = (Models.i18n.Get("happening.end") + " " + Models.i18n.Get("groupHappening." + type + ".title")).Bold() + "\n" + Models.i18n.Get("happening.winner.player", "coins", coins.ToString("N0").Bold(), "score", score.ToString("N0").Color("#01ADEF"), "place", place.ToString("N0").Bold());
            amount.text = coins.ToString("N0");
            // Places 1 to 3 get their own badge; any other place, including 0 or a negative value,
            // falls to topten. This code only switches badges on and never turns them off.
            if (place == 1)
            {
                first.SetActive(true);
            }
            else if (place == 2)
            {
                second.SetActive(true);
            }
            else if (place == 3)
            {
                third.SetActive(true);
            }
            else
            {
                topten.SetActive(true);
            }

            Sound.FEEDBACK.Play();
        }
    }
}
