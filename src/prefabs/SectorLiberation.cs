/*
 * Full-screen summary shown after a map is cleared: a medal and region name chosen by the map's
 * iteration, the time taken, battle and loss counts, and one pooled item per reward. Enabling the
 * window plays the victory sound. Because IsFeedback returns true, closing it through Fullscreen
 * calls Feedback.Next.
 */
using System;
using drataVio.core;
using drataVio.core.actions;
using drataVio.core.serverEvent;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace prefabs
{
    public class SectorLiberation : FullscreenWindow
    {
        [FormerlySerializedAs("_imgMedal")] [SerializeField]
        private Image imgMedal;

        [FormerlySerializedAs("_txtRegionName")] [SerializeField]
        private Text txtRegionName;

        [FormerlySerializedAs("_txtTime")] [SerializeField]
        private Text txtTime;

        [FormerlySerializedAs("_txtBattles")] [SerializeField]
        private Text txtBattles;

        [FormerlySerializedAs("_txtKilled")] [SerializeField]
        private Text txtKilled;

        [FormerlySerializedAs("_txtLost")] [SerializeField]
        private Text txtLost;

        [FormerlySerializedAs("_rewardItemContainer")] [SerializeField]
        private LayoutGroup rewardItemContainer;

        [FormerlySerializedAs("_rewardItemPrefab")] [SerializeField]
        private LiberationRewardItem rewardItemPrefab;

        /// <summary>
        /// Created on the first event and reused by later events.
        /// </summary>
        private GOPool<LiberationRewardItem> _rewardItemPool;

        private void OnEnable()
        {
            scene.audio.Sound.VICTORY.Play();
        }

        public void OnClearMapEvent(ClearMapEvent e)
        {
            if (_rewardItemPool == null)
            {
                _rewardItemPool = GOPool.Create(rewardItemPrefab);
            }

            var iter = e.townMapStats.iteration;
            // The iteration indexes both the medal image and the region name, so anything above 20
            // is clamped after a warning; for example, iteration 23 shows the images and name for
            // 20.
            if (iter > 20)
            {
                Debug.LogWarning("SectorLiberation.OnClearMapEvent() - iteration = " + iter);
                iter = 20;
            }

            imgMedal.sprite = scene.ResourceHolder.mapImagesNamed[iter];
            txtRegionName.text = drataVio.models.Models.map.GetRegionName(iter);
            // The duration is cast to double so the double FormatTime overload formats it.
            txtTime.text = drataVio.models.Models.i18n.Get("liberation.time", "time", ((double)e.townMapStats.duration).FormatTime());
            txtBattles.text = drataVio.models.Models.i18n.Get("liberation.battles", "battles", e.townMapStats.ops.ToString("N0"));
            txtKilled.text = drataVio.models.Models.i18n.Get("liberation.killed", "killed", e.townMapStats.killed.ToString("N0"));
            txtLost.text = drataVio.models.Models.i18n.Get("liberation.lost", "lost", e.townMapStats.lost.ToString("N0"));

            // Mark and Trim bracket the AddTo calls made for this event, with one item initialised
            // per reward.
            _rewardItemPool.Mark();
            foreach (var reward in e.townMapStats.rewards)
            {
                _rewardItemPool.AddTo(rewardItemContainer).Init(reward);
            }
            _rewardItemPool.Trim();
        }

        public override bool IsFeedback()
        {
            return true;
        }
    }
}
