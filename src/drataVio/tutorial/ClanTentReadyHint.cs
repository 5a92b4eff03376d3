/*
 * Clan tent tutorial step. Init returns false without completing while the clanTent level is 0 or
 * below, and otherwise completes and returns true.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class ClanTentReadyHint : ATutorialStep
    {
        public static string stepName = "clanTentReady";
        public ClanTentReadyHint()
        {
            name = stepName;
			text = Models.i18n.Get("tutorial.step.clanTentReady");
        }
        public override bool Init()
        {
            if (Models.town.buildings["clanTent"].level <= 0)
            {
                return false;
            }
            Complete();
            return true;
        }
    }
}
