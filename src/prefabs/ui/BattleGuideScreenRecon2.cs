/*
 * Each time this page becomes active, turns on the recon render tinted as own party and the
 * trooper, engineer, support and assault renders tinted as opponents, chaining Colorize on each
 * Enable result.
 */
namespace prefabs.ui
{
    using scene.ui;
    using UnityEngine;

    public class BattleGuideScreenRecon2 : MonoBehaviour
    {
        private void OnEnable()
        {
            var units = UiController.GetRenderUnits();
            units["recon"].Enable().Colorize(global::battle.BattlePartyType.OWN);
            units["trooper"].Enable().Colorize(global::battle.BattlePartyType.OPPONENT);
            units["engineer"].Enable().Colorize(global::battle.BattlePartyType.OPPONENT);
            units["support"].Enable().Colorize(global::battle.BattlePartyType.OPPONENT);
            units["assault"].Enable().Colorize(global::battle.BattlePartyType.OPPONENT);
        }
    }
 }
