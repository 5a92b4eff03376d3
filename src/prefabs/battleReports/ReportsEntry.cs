using System.Linq;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types.Reports;
using scene;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battleReports
{
    /// <summary>
    /// One battle from the player's side: the opponent, attacked or defended, the outcome, the loot,
    /// the rank points and its end; details open a finished battle's report or replay a running one.
    /// </summary>
    public class ReportsEntry : MonoBehaviour
    {
        public Text opponent;
        public Text result;
        public Text loot;
        public Text rankPoints;
        public Text date;

        private GetBattles.Entry _data;

        public void SetData(GetBattles.Entry data)
        {
            _data = data;
            opponent.text = data.opponent.name;
            result.text = Models.i18n.Get("battleReports." + data.role) + ": " +
                          Models.i18n.Get(data.result == BattleResult.active ? "active" : data.result == BattleResult.win ? "victory" : "defeat");
            loot.text = string.Join("\n", data.loot.Select(w => w.Value.ToString("N0") + " " + Models.i18n.Get("ware." + w.Key)));
            rankPoints.text = data.rankPoints.ToString("+0;-0;0");
            date.text = data.dtEnd.ToLocalTime().ToString("g");
        }

        public void OnDetailsClick()
        {
            if (_data.result == BattleResult.active)
            {
                Controllers.battle.ShowBattlePlay(_data.battleID);
                return;
            }
            new GetBattleInfo(_data.battleID).Run(bi => Fullscreen.Show<BattleReport>(p => p.InitWithAnimation(bi)));
        }

        public void OnReplayClick()
        {
            Controllers.battle.ShowBattlePlay(_data.battleID);
        }
    }
}
