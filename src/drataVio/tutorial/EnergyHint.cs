/*
 * Energy tutorial step. Init returns false when the town energy level is 1.0 or more, and
 * otherwise completes the step and returns true.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class EnergyHint : ATutorialStep
    {
        public static string stepName = "energy";
        public EnergyHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.energy");
        }

        public override bool Init()
        {
            if (Models.town.GetEnergyLevel() >= 1.0f)
            {
                return false;
            }
            Complete();
            return true;
        }
    }
}
