/*
 * Keeps the group happening region's look in step with Models.all.groupHappening and decides what
 * a click on it opens. While enabled, every change of All runs Refresh, which drops any running
 * countdown and picks a DisplayMode from the happening's phase: none, warmup, active or cooldown.
 * Warmup and active also start a timer that targets dtEnd and rewrites the countdown text through
 * UpdateCountdown. OnDestroy releases a timer left running. HandleClick records quest progress,
 * then opens the warmup page, the group happening ranking or an inactive dialog.
 */
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;

using prefabs;
using prefabs.rankings;
using models.types;

namespace drataVio.map {
    public class GroupHappeningRegionController : ARegionController {
        [SerializeField] private GameObject icon = default;
        [SerializeField] private Text countdown = default;
        [SerializeField] private Image countdownImage = default;
        /// <summary>
        /// Countdown timer of the current phase; null while no countdown runs, and replaced on each
        /// Refresh.
        /// </summary>
        private TimerController.Timer _timer;

        void OnEnable() {
            ChangeEventSource<All>.Changed += OnAllChanged;
        }

        void OnDisable() {
            ChangeEventSource<All>.Changed -= OnAllChanged;
        }

        void OnDestroy() {
            // A countdown still registered would go on updating the destroyed text.
            if (_timer != null)
                TimerController.DeregisterTimer(_timer);
        }

        private void OnAllChanged() {
            Refresh(Models.all.groupHappening);
        }

        private void Refresh(All.Happening happening) {
            // Release the previous phase's timer first so that two timers never write the same
            // text.
            if (_timer != null) {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }

            if (happening == null) {
                SetDisplayMode(DisplayMode.DEFAULT);
            } else if (happening.IsWarmup()) {
                // Fill the text now from the server clock; for example, a dtEnd 90 s after
                // App.ServerNow passes 90.0 to UpdateCountdown.
                UpdateCountdown((happening.dtEnd - App.ServerNow).TotalSeconds);
                // The handle is kept so that the next Refresh or OnDestroy can deregister it.
                _timer = TimerController.RegisterTimer(happening.dtEnd, UpdateCountdown, 1);
                SetDisplayMode(DisplayMode.WARMUP);
            } else if (happening.IsActive()) {
                UpdateCountdown((happening.dtEnd - App.ServerNow).TotalSeconds);
                _timer = TimerController.RegisterTimer(happening.dtEnd, UpdateCountdown, 1);
                SetDisplayMode(DisplayMode.ACTIVE);
            } else if (happening.IsCooldown()) {
                // Cooldown has no countdown, so no timer is started and the countdown image is
                // hidden.
                SetDisplayMode(DisplayMode.COOLDOWN);
            } else {
                SetDisplayMode(DisplayMode.DEFAULT);
            }
        }

        /// <summary>
        /// Applies the mode's color and its icon and countdown image visibility; the countdown text
        /// keeps whatever was last written.
        /// </summary>
        private void SetDisplayMode(DisplayMode mode) {
            region.SetColor(mode.color);
            icon.SetActive(mode.hasIcon);
            countdownImage.SetActive(mode.hasCountdown);
        }

        private void UpdateCountdown(double remaining) {
            countdown.text = Utilities.FormatTime(remaining);
        }

        public void HandleClick() {
            var happening = Models.all.groupHappening;
            // Progress is recorded on every click before the happening is checked, so a click on
            // an inactive region counts too.
            Models.user.HandleClientQuestProgress(User.UserQuest.QuestObjective.ClientObjective.TEXAS);

            if (happening == null) {
                Dialog.Ok(Models.i18n.Get("happening.inactive.title"), Models.i18n.Get("group.happening.inactive.text"));
                return;
            }

            // A happening that matches no phase opens nothing.
            if (happening.IsWarmup()) {
                Window.Show<GroupHappeningWarmupPage>();
            } else if (happening.IsActive()) {
                // Active and cooldown both open the group happening ranking.
                Fullscreen.Show<RankingPageController>(p => p.ShowHappening(Ranking.GroupHappening));
            } else if (happening.IsCooldown()) {
                Fullscreen.Show<RankingPageController>(p => p.ShowHappening(Ranking.GroupHappening));
            }
        }

        /// <summary>
        /// Fixed look for each phase; unset flags stay false, so DEFAULT and COOLDOWN hide the
        /// countdown image, while each mode here shows the icon.
        /// </summary>
        private class DisplayMode {
            public Color color { get; private set; }
            public bool hasIcon { get; private set; }
            public bool hasCountdown { get; private set; }

            public static DisplayMode DEFAULT = new DisplayMode {
                color = MapColors.happeningDefault,
                hasIcon = true,
            };

            public static DisplayMode WARMUP = new DisplayMode {
                color = MapColors.happeningWarmup,
                hasIcon = true,
                hasCountdown = true,
            };

            public static DisplayMode ACTIVE = new DisplayMode {
                color = MapColors.happeningActive,
                hasIcon = true,
                hasCountdown = true,
            };

            public static DisplayMode COOLDOWN = new DisplayMode {
                color = MapColors.happeningCooldown,
                hasIcon = true,
            };
        }
    }
}
