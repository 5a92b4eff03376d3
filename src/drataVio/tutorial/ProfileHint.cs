/*
 * Profile tutorial step voiced by the female speaker. Its Init completes the step right away and
 * always returns true.
 */
using drataVio.core;
using drataVio.models;

namespace drataVio.tutorial
{
    public class ProfileHint : ATutorialStep
    {
        public static string stepName = "profile";

        public ProfileHint()
        {
            name = stepName;
            useFemaleSpeaker = true;
            text = Models.i18n.Get("tutorial.step.profile");
        }

        public override bool Init()
        {
            Complete();
            return true;
        }
    }
}
