/*
 * Training tutorial step. Init returns false while the trainingGrounds level is exactly 0, and
 * otherwise completes the step and returns true.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class TrainingHint : ATutorialStep
    {
        public static string stepName = "training";
        public TrainingHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.training");
        }

        public override bool Init()
        {
            if (Models.town.buildings["trainingGrounds"].level == 0)
            {
                return false;
            }
            Complete();
            return true;
        }
    }
}
