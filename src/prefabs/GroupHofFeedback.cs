/*
 * Shows a group Hof reward. InitFromEvent forwards the place, coins and message key to SetData,
 * which fills the localized message and the coin amount and activates one placement badge. The
 * victory sound plays from OnEnable, so it fires each time the object is activated, not when the
 * data is set.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class GroupHofFeedback : AbstractFeedback<GroupHofEvent>
    {
        public Text message;
        public Text amount;
        public GameObject first;
        public GameObject second;
        public GameObject third;
        public GameObject topten;

        private void OnEnable()
        {
            Sound.VICTORY.Play();
        }

        public override AbstractFeedback InitFromEvent(GroupHofEvent e)
        {
            SetData(e.place, e.coins, e.messageID);
            return this;
        }

        private void SetData(int place, int coins, string messageID)
        {
            // The message key comes from the event, and coins is passed as an int rather than as
            // preformatted text.
            message.text = Models.i18n.Get(messageID, "coins", coins);
            amount.text = coins.ToString("N0");
            // Place 1, 2 or 3 picks its own badge; every other value shows topten.
            if (place == 1)
            {
                first.SetActive(true);
            }
            else if (place == 2)
            {
                second.SetActive(true);
            }
            else if (place == 3)
            {
                third.SetActive(true);
            }
            else
            {
                topten.SetActive(true);
            }
        }
    }
}
