/*
 * Reports a robbery by ware type. The outpost title for that ware is localized, colored blue and
 * inserted into the message, then the feedback sound plays; no amount is shown.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class OutpostRobberyFeedback : AbstractFeedback<OutpostRobberyEvent>
    {
        public Text message;

        public override AbstractFeedback InitFromEvent(OutpostRobberyEvent e)
        {
            SetData(e);
            return this;
        }

        private void SetData(OutpostRobberyEvent e)
        {
            message.text = Models.i18n.Get("outpostRobbery.feedback.text", "wareType", Models.i18n.Get("outpost.title." + e.wareType).Color(VikColor.BLUE));
            Sound.FEEDBACK.Play();
        }
    }
}
