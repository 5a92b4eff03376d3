/*
 * Celebrates a rank-up. It shows the sprite and header for the new rank and a reward of twenty per
 * rank, activates the object and plays the victory sound.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class RankUpFeedback : AbstractFeedback<RankUpEvent>
    {
        public Image rankIcon;
        public Text header;
        public Text reward;

        public override AbstractFeedback InitFromEvent(RankUpEvent e)
        {
            SetData(e.newRank);
            return this;
        }

        private void SetData(int newRank)
        {
            rankIcon.sprite = Models.con.GetRankSprite(newRank);
            header.text = Models.i18n.Get("rankUp.header", "rank", newRank);
            // The reward text is computed here, not taken from the event: rank 5 shows 100.
            reward.text = (20 * newRank).ToString();
            gameObject.SetActive(true);
            Sound.VICTORY.Play();
        }
    }
}
