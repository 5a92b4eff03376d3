/*
 * PvP tutorial step. Init returns false while rankPoints is below 1, and otherwise completes the
 * step and returns true.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class PVPHint : ATutorialStep
    {
        public static string stepName = "pvp";
        public PVPHint()
        {
            name = stepName;
			text = Models.i18n.Get("tutorial.step.pvp");
        }
        public override bool Init()
        {
            if (Models.user.rankPoints < 1)
            {
                return false;
            }
            Complete();
            return true;
        }
    }
}
