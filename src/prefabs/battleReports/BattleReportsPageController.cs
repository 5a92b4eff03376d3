using drataVio.core.actions;
using UnityEngine;

namespace prefabs.battleReports
{
    /// <summary>
    /// The player's battle reports, opened from a battle report notification: one row per battle.
    /// </summary>
    public class BattleReportsPageController : FullscreenWindow
    {
        public ReportsEntry entryPrefab;
        public Transform list;

        /// <summary>
        /// Each row is named after its battle.
        /// </summary>
        private void OnEnable()
        {
            entryPrefab.gameObject.SetActive(false);
            new GetBattles().Run(result =>
            {
                foreach (Transform row in list) Destroy(row.gameObject);
                foreach (var battle in result.battles)
                {
                    var row = Instantiate(entryPrefab, list, false);
                    row.name = battle.battleID.ToString();
                    row.SetData(battle);
                    row.gameObject.SetActive(true);
                }
            });
        }
    }
}
