/*
 * Group war sector step for users without a group. Init returns true whenever the user has no
 * group, and Complete is emptied, so the step is never recorded.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class GroupWarSectorSolo : ATutorialStep
    {
        public static string stepName = "groupWarSector.solo";

        public GroupWarSectorSolo()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.groupWarSector.solo");
        }

        public override bool Init()
        {
            return !Models.user.hasGroup;
        }

        public override void Complete()
        {
        }
    }
}
