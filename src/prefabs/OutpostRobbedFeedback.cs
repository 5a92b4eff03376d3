/*
 * Reports that an outpost was robbed. The ware and amount are localized under an
 * "outpost.tradeWare." key with a num parameter, colored red and placed in the message, then the
 * defeat sound plays.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class OutpostRobbedFeedback : AbstractFeedback<OutpostRobbedEvent>
    {
        public Text message;

        public override AbstractFeedback InitFromEvent(OutpostRobbedEvent e)
        {
            SetData(e);
            return this;
        }

        private void SetData(OutpostRobbedEvent e)
        {
            message.text = Models.i18n.Get("outpostRobbed.feedback.text", "wareType", Models.i18n.Get("outpost.tradeWare." + e.wareType, "num", e.amount.ToString()).Color(models.VikColor.RED));
            Sound.DEFEAT.Play();
        }
    }
}
