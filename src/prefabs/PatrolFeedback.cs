/*
 * Reports a police patrol on a transport. It marks that ware's transport with a "patrol" incident
 * on the model before building any text, shows the lost amount of the ware in red and plays the
 * defeat sound.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class PatrolFeedback : AbstractFeedback<TransportPatrolEvent>
    {
        public Text text;

        public override AbstractFeedback InitFromEvent(TransportPatrolEvent e)
        {
            SetData(e.wareType, e.amount);
            return this;
        }

        private void SetData(string wareType, int amount)
        {
            Models.map.transports[wareType].SetPoliceIncident("patrol");
            text.text = Models.i18n.Get("feedback.message.patrol", "loss", Models.i18n.Get("outpost.tradeWare." + wareType, "num", amount).Color(VikColor.RED));
            Sound.DEFEAT.Play();
        }
    }
}
