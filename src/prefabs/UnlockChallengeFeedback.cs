/*
 * Marks a challenge unlock. The event data is ignored, and only the victory sound plays.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;

namespace prefabs
{
    public sealed class UnlockChallengeFeedback : AbstractFeedback<UnlockChallengeEvent>
    {
        public override AbstractFeedback InitFromEvent(UnlockChallengeEvent e)
        {
            Sound.VICTORY.Play();
            return this;
        }
    }
}
