/*
 * Shows the Halloween token counts from the event. Spiders, bats and pumpkins are each formatted
 * with group separators ("N0", so 1234 becomes 1,234 in an English culture) and colored green,
 * then the feedback sound plays.
 */
using drataVio.core;
using drataVio.core.serverEvent;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class HalloweenTokenFeedback : AbstractFeedback<HalloweenTokenEvent>
    {
        public Text spiders;
        public Text bats;
        public Text pumpkins;

        public override AbstractFeedback InitFromEvent(HalloweenTokenEvent e)
        {
            SetData(e);
            return this;
        }

        private void SetData(HalloweenTokenEvent e)
        {
            spiders.text = e.halloweenSpider.ToString("N0").Color(VikColor.GREEN);
            bats.text = e.halloweenBat.ToString("N0").Color(VikColor.GREEN);
            pumpkins.text = e.halloweenPumpkin.ToString("N0").Color(VikColor.GREEN);
            Sound.FEEDBACK.Play();
        }
    }
}
