/*
 * Shows the player's own happening result. SetData composes the end title and a winner line with
 * coins, score and place, writes the coin amount, switches on one badge for the place and plays
 * the feedback sound.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class HappeningWinFeedback : AbstractFeedback<HappeningWinEvent>
    {
        public Text message;
        public Text amount;
        public GameObject first;
        public GameObject second;
        public GameObject third;
        public GameObject topten;

        public override AbstractFeedback InitFromEvent(HappeningWinEvent e)
        {
            SetData(e.type, e.pos, e.coins, e.score);
            return this;
        }

        private void SetData(string type, int place, int coins, int score)
        {
            var messageEnd = Models.i18n.Get("happening.end") + " " + Models.i18n.Get("happening." + type + ".title");
            // Unlike the group variant, place is formatted but not bold, and the score uses the
            // shared blue color.
            var youWon = Models.i18n.Get("happening.winner.player", "coins", coins.ToString("N0").Bold(), "score", score.ToString("N0").Color(VikColor.BLUE), "place", place.ToString("N0"));
            message.text = messageEnd + "\n" + youWon;
            amount.text = coins.ToString("N0");

            // Places 1, 2 and 3 map to their own badges; any other place, such as 7, shows topten.
            switch (place)
            {
                case 1:
                    first.SetActive(true);
                    break;
                case 2:
                    second.SetActive(true);
                    break;
                case 3:
                    third.SetActive(true);
                    break;
                default:
                    topten.SetActive(true);
                    break;
            }

            Sound.FEEDBACK.Play();
        }
    }
}
