/*
 * On each enable, turns on every unit render, with glow as set by withGlow, and tints all of them
 * as own party.
 */
using scene.ui;

namespace prefabs.ui
{
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class BattleGuideScreenSpecops2 : MonoBehaviour
    {
        [SerializeField] private bool withGlow;
        private void OnEnable() {
            foreach (var renderUnit in UiController.GetRenderUnits()) {
                renderUnit.Value.Enable(true, withGlow).Colorize(global::battle.BattlePartyType.OWN);
            }
        }
    }
}
