/*
 * Binds one group war to a reused row of the infinite scroller, showing the opponent, time range,
 * duration, score and a coloured result label. While a war is active, an up-timer registered from
 * its start time rewrites the duration on each tick. The timer is dropped whenever the row is
 * rebound or disabled. Clicking the result fetches the war's details and opens the overview page.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.core.actions;
using scene.audio;
using drataVio.core;
using static drataVio.core.TimerController;
using drataVio.models.profiles;
using prefabs.group;
using static drataVio.core.actions.GetGroupWars;

namespace prefabs
{
    public class GroupWarListEntry : InfiniteScroller<GroupWarEntry>.Entry
    {
        public Logo opponentLogo;
        public Text opponentName;
        public Text time;
        public Text duration;
        public Text score;
        public Button result;
        public Text resultText;

        GroupWarEntry _data;
        /// <summary>
        /// The live timer for an active war; it is null when the row shows a finished war or is
        /// disabled.
        /// </summary>
        UpTimer _timer;

        void ClearTimer()
        {
            if (_timer != null)
            {
                DeregisterTimer(_timer);
                _timer = null;
            }
        }

        void OnTick(double elapsedSeconds)
        {
            duration.text = elapsedSeconds.FormatTime();
        }

        void OnDisable()
        {
            ClearTimer();
        }

        public override void SetData(GroupWarEntry data)
        {
            // Rows are reused for other entries, so the previous war's timer is dropped before new
            // data is bound.
            ClearTimer();
            _data = data;

            opponentLogo.SetData(_data.opponent);
            opponentName.text = _data.opponent.name;

            var start = _data.dtStart.ToLocalTime();

            if (_data.IsActive())
            {
                // Sets the elapsed time at once, so the text does not wait for the first tick; the
                // end of the range is shown as "???" because the war has not ended.
                OnTick((drataVio.App.ServerNow - _data.dtStart).TotalSeconds);
                _timer = RegisterUpTimer(_data.dtStart, OnTick);
                time.text = start.GetNaturalTime() + " - " + "???";
            }
            else
            {
                // This branch relies on dtEnd having a value for every war that is not active.
                var d = _data.dtEnd.Value - _data.dtStart;
                duration.text = d.FormatTime();
                var end = _data.dtEnd.Value.ToLocalTime();

                // A war that ends on the same local date shows only the end's short time (for
                // example "3:30 PM"); otherwise both ends use GetNaturalTime.
                if (start.Date == end.Date)
                {
                    time.text = start.GetNaturalTime() + " - " + end.ToString("t");
                }
                else
                {
                    time.text = start.GetNaturalTime() + " - " + end.GetNaturalTime();
                }
            }

            score.text = _data.points.ToString("N0") + " : " + _data.opponentPoints.ToString("N0");

            SetResult();
        }

        private void SetResult()
        {
            // The checks run in order, so an active war is labelled active before its trivial or
            // victory state is looked at; anything left over counts as a defeat.
            if (_data.IsActive())
            {
                resultText.text = drataVio.models.Models.i18n.Get("active");
                result.image.color = models.BraretiaColor.GREEN;
                score.color = models.BraretiaColor.GREEN;
            }
            else if (_data.IsTrivial())
            {
                resultText.text = drataVio.models.Models.i18n.Get("trivial");
                result.image.color = models.BraretiaColor.BLACK_A64;
                score.color = models.BraretiaColor.BLACK_A64;
            }
            else if (_data.IsVictory())
            {
                resultText.text = drataVio.models.Models.i18n.Get("victory");
                result.image.color = models.BraretiaColor.BLUE;
                score.color = models.BraretiaColor.BLUE;
            }
            else
            {
                resultText.text = drataVio.models.Models.i18n.Get("defeat");
                result.image.color = models.BraretiaColor.RED;
                score.color = models.BraretiaColor.RED;
            }
        }

        public void OnProfileClick()
        {
            Sound.WINDOW_OPEN.Play();
            GroupHelpers.DisplayProfile(_data.opponent);
        }

        public void OnResultClick()
        {
            new GetGroupWarInfo(_data.warID).Run(result =>
            {
                // Passes false as the second Init argument when opening the overview page.
                Fullscreen.Show<GroupWarOverviewPageController>(p => p.Init(result.warInfo, false));
            });
        }
    }
}
