/*
 * Announces a daily quest. SetData takes the icon and title from the quest's constant definition
 * via GetCon. The timer text comes from the seconds between the quest's end and the current server
 * time.
 */
using drataVio;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class QuestDailyFeedback : AbstractFeedback<QuestDailyEvent>
    {
        public Image icon;
        public Text iconTimerText;
        public Text header;

        public override AbstractFeedback InitFromEvent(QuestDailyEvent e)
        {
            SetData(e.quest);
            return this;
        }

        private void SetData(drataVio.models.User.UserQuest quest)
        {
            drataVio.models.Constants.Quest con = quest.GetCon();
            icon.sprite = con.GetIcon();
            header.text = Models.i18n.Get("newQuest_name", "name", con.GetTitle());
            // dtEnd is read with .Value, so a daily quest must carry an end time. For example, an
            // end one hour after ServerNow gives 3600 seconds.
            var remainingTime = (quest.dtEnd.Value - App.ServerNow).TotalSeconds;
            iconTimerText.text = Utilities.FormatTime(remainingTime);
            Sound.NEW_MESSAGE.Play();
        }
    }
}
