/*
 * Announces the end of a happening. SetData shows the winner's logo and builds a three-line
 * message: the happening title, the winner's name and score, and the ranking end time.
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
    public sealed class HappeningEndFeedback : AbstractFeedback<HappeningEndEvent>
    {
        public Logo winnerLogo;
        public Text message;

        public override AbstractFeedback InitFromEvent(HappeningEndEvent e)
        {
            SetData(e.type, e.winner, e.winnerScore);
            return this;
        }

        private void SetData(string type, drataVio.models.profiles.IUserProfile winner, int winnerScore)
        {
            winnerLogo.SetData(winner, true);
            // The end time comes from the global Models.all.happening, not from the event. It is
            // converted to local time and printed in the culture's short date and time format
            // ("g").
            message.text = Models.i18n.Get("happening.end") + " " + Models.i18n.Get("happening." + type + ".title") + "\n" + Models.i18n.Get("happening.winner", "winner", winner.name.Bold().Color(VikColor.GREEN), "points", winnerScore.ToString("N0").Color(VikColor.BLUE)) + "\n" + Models.i18n.Get("happening.ranking", "end", Models.all.happening.dtEnd.ToLocalTime().ToString("g").Color(VikColor.BLUE));
            Sound.FEEDBACK.Play();
        }
    }
}
