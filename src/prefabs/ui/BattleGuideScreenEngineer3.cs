/*
 * On each enable, calls Enable(false) on the trooper render and Enable() on the engineer render,
 * leaving other renders as they were.
 */
namespace prefabs.ui {
    using System;
    using scene.ui;
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class BattleGuideScreenEngineer3 : MonoBehaviour {
        private void OnEnable() {
            var units = UiController.GetRenderUnits();
            units["trooper"].Enable(false);
            units["engineer"].Enable();
        }
    }
}
