/*
 * Plain ranking page without a timer or preview. Show sets the title, clears the countdown text,
 * enables only navigation and details, marks the matching navigation item, and loads the first
 * chunk through GetRanking. Because this page registers no timer, ResetPage has nothing to undo.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using UnityEngine;

namespace prefabs.rankings
{
    public sealed class RankingPage : ARankingPage
    {
        /// <summary>
        /// Battle is used until Show is called with another ranking, and the parameterless Show
        /// reopens the last one.
        /// </summary>
        private Ranking _ranking = Ranking.Battle;

        public override void Show()
        {
            Show(_ranking);
        }

        public override void Show(Ranking ranking)
        {
            _ranking = ranking;

            parent.SetTitle(Models.i18n.Get("ranking." + _ranking.typeString));
            parent.SetCountdownText(string.Empty);
            parent.SetActiveComponents(RankingComponent.Navigation | RankingComponent.Details);
            parent.nav.SetCurrent(ni => ni.GetPayloadAs<RankingNavItem>().ranking == _ranking);
            Refresh();
        }

        public override void ResetPage()
        {
        }

        private void Refresh()
        {
            parent.loadingHint.SetActive(true);
            parent.details.SetActive(false);

            // Requests from offset 0; the result's chunk size and range are passed on to the
            // details view, which receives 0 as the year-month index.
            new GetRanking(_ranking, 0).Run(result =>
            {
                parent.loadingHint.SetActive(false);
                parent.details.SetActive(true);
                parent.details.SetData(_ranking, 0, result.ranking, result.chunkSize, result.range);
            });
        }
    }
}
