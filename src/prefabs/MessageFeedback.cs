/*
 * A generic feedback that shows a given message and plays whatever sound the caller passes.
 */
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class MessageFeedback : AbstractFeedback
    {
        public Text text;

        public AbstractFeedback SetData(string message, Sound sound)
        {
            text.text = message;
            sound.Play();
            return this;
        }
    }
}
