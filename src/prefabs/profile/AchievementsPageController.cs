/*
 * Fullscreen page listing the user's achievements and three summary bars. On enable it marks
 * unread achievements as read, feeds the sorted achievements of class "user" into the scroller,
 * and subscribes RefreshProgressSummary to User.Changed until the page is disabled. The summary
 * bars are filled only from that event, not from OnEnable itself. Each bar counts a value against
 * a total taken from the configured achievements.
 */
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.profile
{
    public class AchievementsPageController : FullscreenWindow
    {
        public AchievementScroller acvScroller;

        public Slider progressAcv;
        public Text progressAcvText;
        public Slider progressStages;
        public Text progressStagesText;
        public Slider progressScore;
        public Text progressScoreText;

        public GameObject playAcv;

        private void OnEnable()
        {
            Init();

            // Paired with the unsubscribe in OnDisable, so a hidden page no longer reacts to user
            // changes and a re-enabled page does not subscribe twice.
            User.Changed += RefreshProgressSummary;
        }

        private void OnDisable()
        {
            User.Changed -= RefreshProgressSummary;
        }

        public void OnBackButtonClick()
        {
            Sound.BUTTON.Play();
            Fullscreen.Show<MyProfilePageController>();
        }

        public void OnGooglePlayButtonClick()
        {
            PlayPlatformHelper.PlayPlatform.ShowAchievements();
        }

        private void Init()
        {
            if (Models.user.numUnreadAchievements > 0)
            {
                // The mark-as-read action runs only when there is something unread.
                new MarkAchievementsRead().Run();
            }

            playAcv.SetActive(false);

            // Sort order: completed achievements by newest completion first, then records without
            // a completion date (key 0), then achievements the user has no record for (key -1),
            // with ties ordered by acvID.
            acvScroller.SetData(AchievementScroller.ToRows(Models.con.achievements.Values
                .Where(v => v.clazz == "user")
                .OrderByDescending(v =>
                    Models.user.achievements.TryGetValue(v.acvID, out var userAcv)
                        ? userAcv.dtDone?.Ticks ?? 0
                        : -1)
                .ThenBy(v => v.acvID)
                .ToArray()));
        }

        private void RefreshProgressSummary()
        {
            var acvProgress = new AcvProgress();
            var stagesProgress = new AcvProgress();
            var scoreProgress = new AcvProgress();

            foreach (var acv in Models.con.achievements.Values.Where(v => v.clazz == "user"))
            {
                // Totals count each achievement once, all of its stages, and the score of its last
                // stage; the values count achievements at their last stage, reached stages, and
                // the score of the reached stage.
                acvProgress.total += 1;
                stagesProgress.total += acv.maxStage;
                scoreProgress.total += acv.GetScore(acv.maxStage);

                if (Models.user.achievements.TryGetValue(acv.acvID, out var userAcv))
                {
                    acvProgress.value += userAcv.stage == acv.maxStage ? 1 : 0;
                    stagesProgress.value += userAcv.stage;
                    scoreProgress.value += acv.GetScore(userAcv.stage);
                }
            }

            acvProgress.SetProgress(progressAcv);
            progressAcvText.text = Models.i18n.Get("acvAchievements") + ": " + acvProgress.GetProgressString();

            stagesProgress.SetProgress(progressStages);
            progressStagesText.text = Models.i18n.Get("acvStages") + ": " + stagesProgress.GetProgressString();

            scoreProgress.SetProgress(progressScore);
            progressScoreText.text = Models.i18n.Get("acvScore") + ": " + scoreProgress.GetProgressString();
        }

        private struct AcvProgress
        {
            public int value;
            public int total;

            public void SetProgress(Slider slider)
            {
                // maxValue is set before value, so the value is not clamped against an older,
                // smaller maximum.
                slider.maxValue = total;
                slider.value = value;
            }

            public string GetProgressString()
            {
                return value.ToString("N0") + " / " + total.ToString("N0");
            }
        }
    }
}
