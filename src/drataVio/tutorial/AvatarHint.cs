/*
 * Avatar tutorial step voiced by the female speaker. Its Init marks the step complete right away
 * and always returns true.
 */
using drataVio.core;
using drataVio.models;

namespace drataVio.tutorial
{
    public class AvatarHint : ATutorialStep
    {
        public static string stepName = "avatar";

        public AvatarHint()
        {
            name = stepName;
            useFemaleSpeaker = true;
            text = Models.i18n.Get("tutorial.step.avatar");
        }

        public override bool Init()
        {
            Complete();
            return true;
        }
    }
}
