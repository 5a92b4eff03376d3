/*
 * Shows a player Hof reward. The message comes from the event's key with coins as a parameter, the
 * amount shows with group separators, one badge for the place is activated and the victory sound
 * plays. SetData is public, so it can also be called without an event.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class UserHofFeedback : AbstractFeedback<UserHofEvent>
    {
        public Text message;
        public Text amount;
        public GameObject first;
        public GameObject second;
        public GameObject third;
        public GameObject topten;

        public override AbstractFeedback InitFromEvent(UserHofEvent e)
        {
            SetData(e.place, e.coins, e.messageID);
            return this;
        }

        public void SetData(int place, int coins, string messageID)
        {
            message.text = Models.i18n.Get(messageID, "coins", coins);
            amount.text = coins.ToString("N0");
            // Places 1 to 3 have their own badges; any other value shows topten.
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
            Sound.VICTORY.Play();
        }
    }
}
