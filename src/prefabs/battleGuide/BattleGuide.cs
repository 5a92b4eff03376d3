using System;
using UnityEngine.UI;

namespace prefabs.battleGuide {
    /// <summary>
    /// Full-screen guide through one chapter of BattleGuideScenario, step by step: the 2D panel
    /// shows each step and, for a fight step, the 3D mini-fight plays it.
    /// </summary>
    public class BattleGuide : FullscreenWindow {
        public BattleGuideContent2D content2D;
        public BattleGuideContent3D content3D;

        private BattleGuideScenario.Chapter _chapter;
        private int _step;

        private void Awake() {
            content2D.InitButtons(OnNextClick, OnBackClick);
        }

        public void ShowUnitChapter(string unitType) {
            ShowChapter(unitType);
        }

        public void ShowBuildingChapter(string buildingType) {
            ShowChapter(buildingType);
        }

        private void ShowChapter(string type) {
            _chapter = BattleGuideScenario.FindChapter(type);
            ShowStep(0);
        }

        private void ShowStep(int index) {
            _step = Math.Max(0, Math.Min(index, _chapter.steps.Length - 1));
            var step = _chapter.steps[_step];
            content2D.Refresh(_chapter, step);
            content3D.gameObject.SetActive(step.Is3D);
            if (step.Is3D) {
                content3D.Refresh(step);
            }
        }

        private void OnNextClick(Button button) {
            ShowStep(_step + 1);
        }

        private void OnBackClick(Button button) {
            ShowStep(_step - 1);
        }
    }
}
