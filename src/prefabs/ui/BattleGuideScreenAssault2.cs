/*
 * Each time this page becomes active, turns on the assault render tinted as own party and the
 * trooper, engineer and support renders tinted as opponents, chaining Colorize on each Enable
 * result.
 */
using scene.ui;

namespace prefabs.ui {
    using UnityEngine;

    public class BattleGuideScreenAssault2 : MonoBehaviour {
        private void OnEnable() {
            var units = UiController.GetRenderUnits();
            units["assault"].Enable().Colorize(global::battle.BattlePartyType.OWN);
            units["trooper"].Enable().Colorize(global::battle.BattlePartyType.OPPONENT);
            units["engineer"].Enable().Colorize(global::battle.BattlePartyType.OPPONENT);
            units["support"].Enable().Colorize(global::battle.BattlePartyType.OPPONENT);
        }
    }
}
