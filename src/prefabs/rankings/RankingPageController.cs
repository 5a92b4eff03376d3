using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
	/// <summary>
	/// The rankings page: tabs of rankings, each shown by its ranking page (hall of fame or
	/// leaderboard) in the shared panels; a happening's ranking shows with the happening's end.
	/// </summary>
	public class RankingPageController : FullscreenWindow, INavigationChangeListener
	{
		public Text title;
		public Text countdown;
		public Text ranking;
		public GameObject loadingHint;
		public NavItemGroup nav;
		public RankingPreview preview;
		public RankingDetails details;
		public ARankingPage[] pages;

		private ARankingPage _current;

		private void Awake()
		{
			nav.Register(this);
		}

		public void ShowHappening(Ranking r)
		{
			Show(null);
			var happening = r.isGroup ? Models.all.groupHappening : Models.all.happening;
			title.text = Models.i18n.Get("ranking." + r.typeString);
			countdown.text = Models.i18n.Get("happening.ranking", "end", happening.dtEnd.ToLocalTime().ToString("g"));
			loadingHint.SetActive(true);
			new GetRanking(r, 0).Run(result =>
			{
				loadingHint.SetActive(false);
				ranking.text = string.Join("\n", result.ranking.Select(e => e.pos + ". " + e.name + " " + e.score.ToString("N0")));
			});
		}

		/// <summary>
		/// Shows the ranking on its page: the hall-of-fame page for the halls of fame, the
		/// leaderboard for the others; null shows none (a happening's text instead).
		/// </summary>
		public void Show(Ranking r)
		{
			if (_current != null)
			{
				_current.ResetPage();
			}
			ranking.text = "";
			SetActiveComponents(0);
			_current = r == null ? null : r == Ranking.Hof || r == Ranking.GroupHof ? pages.OfType<HofPage>().First() : (ARankingPage) pages.OfType<RankingPage>().First();
			if (_current != null)
			{
				_current.Show(r);
			}
		}

		public void OnNavigationChange(NavigationEvent evt)
		{
			Show(evt.currentItem.GetPayloadAs<RankingNavItem>().ranking);
		}

		public void SetTitle(string text)
		{
			title.text = text;
		}

		public void SetCountdownText(string text)
		{
			countdown.text = text;
		}

		public void SetActiveComponents(RankingComponent components)
		{
			nav.SetActive(components.HasFlag(RankingComponent.Navigation));
			details.SetActive(components.HasFlag(RankingComponent.Details));
			preview.SetActive(components.HasFlag(RankingComponent.Preview));
			details.yearMonthSelector.SetActive(components.HasFlag(RankingComponent.YearMonthSelector));
		}
	}
}
