/*
 * Announces a quest. The icon and header come from the quest's constant definition via GetCon, and
 * the new-message sound plays. Unlike the daily variant, no timer is shown.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class QuestFeedback : AbstractFeedback<QuestEvent>
    {
        public Image icon;
        public Text header;

        public override AbstractFeedback InitFromEvent(QuestEvent e)
        {
            SetData(e.quest);
            return this;
        }

        private void SetData(drataVio.models.User.UserQuest quest)
        {
            drataVio.models.Constants.Quest con = quest.GetCon();
            icon.sprite = con.GetIcon();
            header.text = con.GetTitle();
            Sound.NEW_MESSAGE.Play();
        }
    }
}
