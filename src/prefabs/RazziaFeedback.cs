/*
 * Reports a police razzia on a transport. The ware's transport gets a "razzia" incident, the lost
 * amount of that ware is shown in red, and the defeat sound plays. It matches the patrol feedback
 * except for the keys.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class RazziaFeedback : AbstractFeedback<TransportRazziaEvent>
    {
        public Text text;

        public override AbstractFeedback InitFromEvent(TransportRazziaEvent e)
        {
            SetData(e.wareType, e.amount);
            return this;
        }

        private void SetData(string wareType, int amount)
        {
            Models.map.transports[wareType].SetPoliceIncident("razzia");
            text.text = Models.i18n.Get("feedback.message.razzia", "loss", Models.i18n.Get("outpost.tradeWare." + wareType, "num", amount).Color(VikColor.RED));
            Sound.DEFEAT.Play();
        }
    }
}
