using System.Linq;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    /// <summary>
    /// The outcome of a battle the player watched: victory or defeat from the player's side, both
    /// parties and the units each lost; the result line pops up through its animator.
    /// </summary>
    public class BattleReport : FullscreenWindow
    {
        public Animator animator;
        public Text result;
        public Text attackerName;
        public Text defenderName;
        public Text attackerLosses;
        public Text defenderLosses;

        public void InitWithAnimation(GetBattleInfo.Result bi)
        {
            // The player is the attacker unless the defender is the player's own user.
            var isDefender = bi.defender is IUserProfile d && d.userID == Models.user.userID;
            var won = bi.winner == (isDefender ? "defender" : "attacker");

            result.text = Models.i18n.Get(won ? "battleReport.victory" : "battleReport.defeat");
            attackerName.text = bi.attacker.name;
            defenderName.text = bi.defender.name;
            attackerLosses.text = Losses(bi.battle.attacker).ToString("N0");
            defenderLosses.text = Losses(bi.battle.defender).ToString("N0");

            (won ? Sound.VICTORY : Sound.DEFEAT).Play();
            animator.SetTrigger("show");
        }

        /// <summary>
        /// Units at the start minus units left at the end.
        /// </summary>
        private static int Losses(GetBattleInfo.BattleTeam team)
        {
            return team.startUnits.Values.Sum() - team.endUnits.Values.Sum();
        }
    }
}
