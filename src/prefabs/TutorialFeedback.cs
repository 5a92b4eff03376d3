/*
 * Shows a tutorial step's text and plays the feedback sound unless the step sets noSound. The
 * guide button is wired once in Awake. It opens the battle guide at the training grounds chapter
 * only when the stored step is a TrainingHint, and moves on via Feedback.Next in every case.
 */
using drataVio.tutorial;
using scene.audio;
using UnityEngine.UI;
using prefabs.battleGuide;

namespace prefabs
{
    public sealed class TutorialFeedback : AbstractFeedback
    {
        public Text text;
        public Button guideButton;

        private ATutorialStep _step;

        private void Awake()
        {
            guideButton.onClick.AddListener(() =>
            {
                Sound.BUTTON.Play();

                if (_step is TrainingHint)
                {
                    Fullscreen.Show<BattleGuide>(p => p.ShowBuildingChapter("trainingGrounds"));
                }
                Feedback.Next();
            });
        }

        public AbstractFeedback SetData(ATutorialStep step)
        {
            _step = step;
            text.text = _step.text;
            if (!_step.noSound)
            {
                Sound.FEEDBACK.Play();
            }
            return this;
        }
    }
}
