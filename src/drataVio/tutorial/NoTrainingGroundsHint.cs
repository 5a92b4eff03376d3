/*
 * Training grounds warning step. Init always completes the step but returns true only while the
 * trainingGrounds level is 0 or below.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class NoTrainingGroundsHint : ATutorialStep
    {
        public static string stepName = "noTrainingGrounds";
        public NoTrainingGroundsHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.noTrainingGrounds");
        }
        public override bool Init()
        {
            if (Models.town.buildings["trainingGrounds"].level > 0)
            {
                Complete();
                return false;
            }
            Complete();
            return true;
        }
    }
}
