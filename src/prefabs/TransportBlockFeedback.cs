/*
 * Reports a blocked transport. It uses the same message key and blue outpost title as the robbery
 * feedback, with the ware type choosing the title, but plays the defeat sound instead.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class TransportBlockFeedback : AbstractFeedback<TransportBlockEvent>
    {
        public Text message;

        public override AbstractFeedback InitFromEvent(TransportBlockEvent e)
        {
            SetData(e);
            return this;
        }

        private void SetData(TransportBlockEvent e)
        {
            message.text = Models.i18n.Get("outpostRobbery.feedback.text", "wareType", Models.i18n.Get("outpost.title." + e.wareType).Color(VikColor.BLUE));
            Sound.DEFEAT.Play();
        }
    }
}
