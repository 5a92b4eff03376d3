/*
 * Shows one group war: its times and duration, both groups' names, logos, scores and hall-of-fame
 * points, win or loss icons once the war has ended, and three standout players. Init fills
 * everything from a GroupWarInfo and may run many times. For an active war it subscribes to
 * Group.Changed, and Refresh then refetches the war and calls Init again. An up-timer ticks the
 * duration of an unfinished war. Disabling the page clears both the timer and the subscription.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using models;
using UnityEngine;
using UnityEngine.UI;
using UE = UnityEngine;

namespace prefabs.group
{
    public class GroupWarOverviewPageController : FullscreenWindow
    {
        /// <summary>
        /// The localized arrays hold sprites named by two-letter language codes, and
        /// SetLocalizedIcon falls back to the default sprite when no name matches.
        /// </summary>
        [SerializeField] private Sprite defaultVictoryIcon;
        [SerializeField]  private Sprite[] localizedVictoryIcons;
        [SerializeField]  private Sprite defaultDefeatIcon;
        [SerializeField]  private Sprite[] localizedDefeatIcons;
        
        public Text time;
        public Text duration;

        public Logo myLogo;
        public Text myName;
        public Text myScore;
        public Text myHof;
        public Image myResult;
        
        public Logo opponentLogo;
        public Text opponentName;
        public Text opponentScore;
        public Text opponentHof;
        public Image opponentResult;
        
        public GroupWarSpecialPlayer mostPoints;
        public GroupWarSpecialPlayer mostKilled;
        public GroupWarSpecialPlayer mostOps;

        private GetGroupWarInfo.GroupWarInfo _groupWar;
        private bool _useFeedbackController;
        /// <summary>
        /// Guards against subscribing twice, because Init runs again after every refresh.
        /// </summary>
        private bool _isRegisteredForRefresh;

        private TimerController.UpTimer _timer = null;
        
        private void Start()
        {
            myName.color = BraretiaColor.BLUE;
            opponentName.color = BraretiaColor.RED;
        }

        private void RegisterForRefresh()
        {
            _isRegisteredForRefresh = true;
            Group.Changed += Refresh;
        }

        private void UnregisterForRefresh()
        {
            Group.Changed -= Refresh;
            _isRegisteredForRefresh = false;
        }

        /// <summary>
        /// Without clearing the timer, it would keep writing the duration of a hidden page.
        /// </summary>
        private void OnDisable()
        {
            ClearTimer();
            if (_isRegisteredForRefresh)
            {
                UnregisterForRefresh();
            }
        }

        /// <summary>
        /// Deregisters and forgets the up-timer so that at most one timer drives the duration text.
        /// </summary>
        private void ClearTimer()
        {
            if (_timer != null)
            {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        public void Init(GetGroupWarInfo.GroupWarInfo groupWar, bool useFeedbackController = false)
        {
            _groupWar = groupWar;
            _useFeedbackController = useFeedbackController;
            
            SetTimes();

            SetGroupInfos();
            SetScores();

            // Result icons appear only for a finished war that is not pointless; both states also
            // hide the icons left from an earlier Init.
            if (_groupWar.IsActive() || _groupWar.IsPointless())
            {
                myResult.SetActive(false);
                opponentResult.SetActive(false);
            }
            else
            {
                SetResults();
            }

            // A pointless war hides all three player slots, and the Set* calls below make them
            // visible again when the war data changes.
            if (_groupWar.IsPointless())
            {
                mostPoints.SetActive(false);
                mostKilled.SetActive(false);
                mostOps.SetActive(false);
            }
            else
            {
                SetMVP();
                SetMostDangerous();
                SetMostActive();
            }

            // Subscribes only for a running war, and only once.
            if (groupWar.IsActive() && !_isRegisteredForRefresh)
            {
                RegisterForRefresh();
            }
        }

        public override bool IsFeedback()
        {
            return _useFeedbackController;
        }

        public void OnShowDetailsClick()
        {
            scene.audio.Sound.BUTTON.Play();
            Fullscreen.Show<GroupWarDetailsPageController>(p => p.Init(_groupWar, _useFeedbackController));
        }

        
        public void OnShowOwnProfileClick()
        {
            scene.audio.Sound.BUTTON.Play();
            GroupHelpers.DisplayProfile(_groupWar.group);
        }

        public void OnShowOpponentProfileClick()
        {
            scene.audio.Sound.BUTTON.Play();
            GroupHelpers.DisplayProfile(_groupWar.opponentGroup);
        }
        
        /// <summary>
        /// When the model no longer holds this war, the page unsubscribes and refetches the war by
        /// its own id; the following Init subscribes again only if the war is still active.
        /// Otherwise it refetches only when either score differs from the shown one.
        /// </summary>
        private void Refresh()
        {
            var groupWar = Models.group.groupWar;

            if (groupWar == null || groupWar.warID != _groupWar.warID)
            {
                UnregisterForRefresh();
                new GetGroupWarInfo(_groupWar.warID).Run(result => Init(result.warInfo));
                return;
            }

            if (groupWar.points != _groupWar.points || groupWar.opponentPoints!= _groupWar.opponentPoints)
            {
                new GetGroupWarInfo(_groupWar.warID).Run(result => Init(result.warInfo));
            }
        }

        private void SetTimes()
        {
            var localTimeStart = _groupWar.dtStart.ToLocalTime();
            // Init runs again on every score change and at the end, so an earlier up-timer goes
            // first.
            ClearTimer();
            
            // A null end marks a running war. Start time shows as "since", and the up-timer ticks
            // the duration from the server start time. The first text is computed from
            // App.ServerNow, so it is correct before the first tick.
            if (_groupWar.dtEnd == null)
            {
                time.text = Models.i18n.Get("groupWar.since", "since",
                    Utilities.GetNaturalTime(localTimeStart, false));
                _timer = TimerController.RegisterUpTimer(_groupWar.dtStart, SetDuration);
                duration.text = "(" + Utilities.FormatTime(App.ServerNow - _groupWar.dtStart) + ")";
            }
            else
            {
                var localTimeEnd = _groupWar.dtEnd.Value.ToLocalTime();
                
                // only show date once if the war started and ended on the same day
                if (localTimeStart.Date == localTimeEnd.Date)
                    time.text = Utilities.GetNaturalTime(localTimeStart, false) + " - " + localTimeEnd.ToString("t");
                else
                    time.text = Utilities.GetNaturalTime(localTimeStart, false) + " - " +
                                Utilities.GetNaturalTime(localTimeEnd, false);

                // Both ends are local times, so a war from 14:00 to 16:30 shows 150 minutes
                // however the dates are formatted.
                duration.text = "(" + Utilities.FormatTime(localTimeEnd - localTimeStart) + ")";        
            }
        }

        /// <summary>
        /// Callback of the up-timer, which supplies the seconds elapsed since dtStart.
        /// </summary>
        private void SetDuration(double elapsedSeconds)
        {
            duration.text = "(" + Utilities.FormatTime(elapsedSeconds) + ")"; 
        }

        private void SetScores()
        {
            // "N0" uses the current culture's group separator and no decimals, so 12345 shows as
            // "12,345" in English.
            myScore.text = _groupWar.points.ToString("N0");
            opponentScore.text = _groupWar.opponentPoints.ToString("N0");
            myHof.text = Models.i18n.Get("groupWarHofPoints", "points", _groupWar.hofPoints.ToString("N0"));
            opponentHof.text = Models.i18n.Get("groupWarHofPoints", "points", _groupWar.opponentHofPoints.ToString("N0"));
            
        }

        /// <summary>
        /// A missing default sprite or an empty array is logged, and the image is hidden. Otherwise
        /// Array.Find returns null when no sprite name matches the app culture's language, and
        /// Unity's object truth test then picks the default. For example, the culture "de" selects
        /// the sprite named "de".
        /// </summary>
        private void SetLocalizedIcon(Image image, Sprite defaultIcon, Sprite[] localizedIcons)
        {
            if (!defaultIcon || localizedIcons == null || localizedIcons.Length == 0)
            {
                Debug.LogError($"SetLocalizedIcon({image}, {defaultIcon}, {localizedIcons?.Length})");
                image.SetActive(false);
                return;
            }

            var localizedIcon = Array.Find(localizedIcons, v => v.name == App.Culture.TwoLetterISOLanguageName); 
            image.sprite = localizedIcon ? localizedIcon : defaultIcon;
        }

        /// <summary>
        /// Any ended war that is not a victory shows a defeat on the player's side and a victory on
        /// the opponent's.
        /// </summary>
        private void SetResults()
        {
            myResult.SetActive(true);
            opponentResult.SetActive(true);
            
            if (_groupWar.IsVictory())
            {
                SetLocalizedIcon(myResult, defaultVictoryIcon, localizedVictoryIcons);
                SetLocalizedIcon(opponentResult, defaultDefeatIcon, localizedDefeatIcons);
            }
            else
            {
                SetLocalizedIcon(myResult, defaultDefeatIcon, localizedDefeatIcons);
                SetLocalizedIcon(opponentResult, defaultVictoryIcon, localizedVictoryIcons);
            }
        }

        private void SetGroupInfos()
        {
            myName.text = _groupWar.group.name;
            myLogo.SetData(_groupWar.group);
            
            opponentName.text = _groupWar.opponentGroup.name;
            opponentLogo.SetData(_groupWar.opponentGroup, true);
        }

        /// <summary>
        /// Each of the three slots is re-activated here because a previous Init for a pointless war
        /// may have hidden it.
        /// </summary>
        private void SetMVP()
        {
            var mvp = _groupWar.GetMVP();

            mostPoints.SetActive(true);
            mostPoints.SetData(mvp.profile, mvp.points);
        }

        private void SetMostDangerous()
        {
            var mostDangerous = _groupWar.GetMostDangerous();

            mostKilled.SetActive(true);
            mostKilled.SetData(mostDangerous.profile, mostDangerous.killed);
        }

        private void SetMostActive()
        {
            var mostActive = _groupWar.GetMostActive();

            mostOps.SetActive(true);
            mostOps.SetData(mostActive.profile, mostActive.ops);
        }
    }
}
