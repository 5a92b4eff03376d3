/*
 * Displays one reward of a sector liberation as its sprite and an amount with group separators.
 */
using models.types;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class LiberationRewardItem : MonoBehaviour
    {
        public Image icon;
        public Text amount;

        public void Init(Reward reward)
        {
            icon.sprite = reward.GetSprite();
            amount.text = reward.amount.ToString("N0");
        }
    }
}
