/*
 * Group war sector step for users in a group. Init returns false for users without a group, and
 * otherwise completes the step and returns true.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class GroupWarSectorGrouped : ATutorialStep
    {
        public static string stepName = "groupWarSector.grouped";

        public GroupWarSectorGrouped()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.groupWarSector.grouped");
        }

        public override bool Init()
        {
            if (!Models.user.hasGroup)
            {
                return false;
            }
            Complete();
            return true;
        }
    }
}
