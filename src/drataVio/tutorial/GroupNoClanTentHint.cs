/*
 * Clan tent warning step for groups. Init completes the step in both branches and returns true
 * only while the clanTent level is 0 or below.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class GroupNoClanTentHint : ATutorialStep
    {
        public static string stepName = "groupNoClanTent";
        public GroupNoClanTentHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.groupNoClanTent");
        }
        public override bool Init()
        {
            if (Models.town.buildings["clanTent"].level > 0)
            {
                Complete();
                return false;
            }
            Complete();
            return true;
        }
    }
}
