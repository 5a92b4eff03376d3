/*
 * Outpost menu tutorial step. Its Init marks the step complete right away and always returns true.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class OutpostHint : ATutorialStep
    {

        public static string stepName = "outpostMenu";

        public OutpostHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.outpostMenu");
        }

        public override bool Init()
        {
            Complete();
            return true;
        }
    }
}
