/*
 * Hall-of-fame ranking page. Show configures the parent's components, resets the year-month
 * dropdown and loads index 0 through Refresh. Refresh requests the data, then shows either the
 * preview of leaders or the details, and sets the countdown. If the result has an end time for the
 * current period, a timer updates the countdown every tick and calls Refresh again when the period
 * ends. Otherwise the selected month's label is shown. The timer is cleared on disable, on
 * ResetPage, and before each new countdown, so at most one timer is registered.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
    public sealed class HofPage : ARankingPage
    {
        /// <summary>
        /// Remembers the last ranking so that the parameterless Show reopens it.
        /// </summary>
        private Ranking _ranking = Ranking.Hof;

        /// <summary>
        /// Kept separately for group and non-group rankings; once the user opens the details, the
        /// flag stays false for this component's lifetime, so later refreshes go straight to the
        /// details.
        /// </summary>
        private bool _showHofPreview = true;
        private bool _showGroupHofPreview = true;

        private TimerController.Timer _timer;
        private int _yearMonthIndex;

        private void OnDisable()
        {
            ResetPage();
        }

        public override void Show()
        {
            Show(_ranking);
        }

        public override void Show(Ranking ranking)
        {
            _ranking = ranking;

            parent.SetTitle(Models.i18n.Get("ranking." + _ranking.typeString));
            parent.SetActiveComponents(RankingComponent.Navigation | RankingComponent.Details | RankingComponent.Preview | RankingComponent.YearMonthSelector);
            parent.preview.SetButtonCallback(OnShowDetailsClick);
            parent.details.yearMonthSelector.SetCallback(Refresh);
            parent.details.yearMonthSelector.dropdown.value = 0; // reset dropdown selection
            parent.nav.SetCurrent(ni => ni.GetPayloadAs<RankingNavItem>().ranking == _ranking);

            // the dropdown.value change event is only triggered if actually changed, so we manually need to trigger an initial refresh
            Refresh(0);
        }

        public override void ResetPage()
        {
            ClearTimer();
        }

        private void ClearTimer()
        {
            if (_timer != null)
            {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        private void Refresh(int yearMonthIndex)
        {
            _yearMonthIndex = yearMonthIndex;
            // For example, a group ranking shows the preview only while _showGroupHofPreview is
            // still true, whatever _showHofPreview is.
            var showPreview = (_ranking.isGroup && _showGroupHofPreview) || (!_ranking.isGroup && _showHofPreview);

            parent.loadingHint.SetActive(true);
            parent.preview.SetActive(false);
            parent.details.SetActive(false);

            // Captured before the request so the callback can compare it with the ranking current
            // when the answer arrives.
            var ranking = _ranking;
            new GetRankingHof(_ranking, 0, _yearMonthIndex).Run(result =>
            {
                // A late answer for a ranking switched away from, or for a page left meanwhile, is
                // dropped.
                if (ranking != _ranking || !isActiveAndEnabled)
                    return;
                parent.loadingHint.SetActive(false);

                if (showPreview)
                {
                    parent.preview.SetActive(true);
                    parent.preview.SetData(result.leaders, _ranking);
                }

                parent.details.SetActive(!showPreview);
                parent.details.SetData(_ranking, _yearMonthIndex, result.ranking, result.chunkSize, result.range);
                parent.details.yearMonthSelector.SetData(result.yearMonth);
                // The server may answer with a different index than requested; storing it keeps
                // the timer's later Refresh and the month label in step with the data shown.
                _yearMonthIndex = result.yearMonthIndex; // update newly retrieved yearMonthIndex

                // Runs after yearMonthSelector.SetData, so the month label branch reads the
                // dropdown options that came with this result.
                SetCountdown(result.dtHofEnd);
            });
        }

        private void SetCountdown(DateTime? dtHofEnd)
        {
            // Clearing first keeps at most one registered timer, even when Refresh runs again
            // before the old period ends.
            ClearTimer();

            if (dtHofEnd != null)
            {
                var serverNow = App.ServerNow;
                var serverMonthFormatted = serverNow.ToString("MMMM").ToUpper().Color(VikColor.GREEN);

                // set standard countdown
                SetCountdown((dtHofEnd.Value - serverNow).TotalSeconds, serverMonthFormatted);

                // register countdown timer
                _timer = TimerController.RegisterTimer(dtHofEnd.Value,
                    remainingSeconds => SetCountdown(remainingSeconds, serverMonthFormatted),
                    1,
                    () => Refresh(_yearMonthIndex));
            }
            else
            {
                // Without an end time, the countdown line shows the dropdown entry at
                // _yearMonthIndex in upper case instead of a remaining time.
                parent.SetCountdownText((parent.details.yearMonthSelector.dropdown.options[_yearMonthIndex].text.ToUpper()).Color(VikColor.GREEN));
            }
        }

        private void SetCountdown(double remaining, string serverMonthFormatted)
        {
            var timeFormatted = Utilities.FormatTime(remaining).Color(VikColor.GREEN);
            // Combines the current server month, upper-cased and green, with the localized
            // remaining-time text into which the formatted time is placed.
            parent.SetCountdownText($"{serverMonthFormatted} {Models.i18n.Get("rankings.remainingTime", "time", timeFormatted)}");
        }

        /// <summary>
        /// Switches from the preview to the details and turns off the automatic preview for this
        /// kind of ranking.
        /// </summary>
        public void OnShowDetailsClick()
        {
            Sound.BUTTON.Play();
            parent.preview.SetActive(false);
            parent.details.SetActive(true);

            // prevent automatic switch upon next select
            if (_ranking.isGroup)
            {
                _showGroupHofPreview = false;
            }
            else
            {
                _showHofPreview = false;
            }
        }
    }
}
