/*
 * Warns that the player is under attack. It stores the event's battle ID and shows a warning
 * naming the current user. ShowBattle later plays the button sound, opens that battle and moves on
 * via Feedback.Next.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class UnderAttackFeedback : AbstractFeedback<BattleStartEvent>
    {
        public Text text;

        /// <summary>
        /// Carried from SetData to ShowBattle; calling ShowBattle before InitFromEvent would use 0.
        /// </summary>
        private int _battleID;

        public override AbstractFeedback InitFromEvent(BattleStartEvent e)
        {
            SetData(e.battleStart.battleID);
            return this;
        }

        private void SetData(int battleID)
        {
            _battleID = battleID;
            text.text = Models.i18n.Get("attackWarning.text.warning", "username", Models.user.name);
            Sound.FEEDBACK.Play();
        }

        public void ShowBattle()
        {
            Sound.BUTTON.Play();
            scene.Controllers.battle.ShowBattlePlay(_battleID);
            Feedback.Next();
        }
    }
}
