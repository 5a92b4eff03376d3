/*
 * Shop tutorial step using only the base behaviour: Init returns true without completing the step.
 */
using drataVio.models;

namespace drataVio.tutorial
{
    public class ShopHint : ATutorialStep
    {

        public static string stepName = "shop";

        public ShopHint()
        {
            name = stepName;
            text = Models.i18n.Get("tutorial.step.shopView");
        }

    }
}
