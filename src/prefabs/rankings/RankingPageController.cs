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
	/// The rankings page; a happening's ranking shows with the happening's end.
	/// </summary>
	public class RankingPageController : FullscreenWindow
	{
		public Text title;
		public Text countdown;
		public Text ranking;
		public GameObject loadingHint;

		public void ShowHappening(Ranking r)
		{
			var happening = r.isGroup ? Models.all.groupHappening : Models.all.happening;
			title.text = Models.i18n.Get("ranking." + r.typeString);
			countdown.text = Models.i18n.Get("happening.ranking", "end", happening.dtEnd.ToLocalTime().ToString("g"));
			loadingHint.SetActive(true);
			ranking.text = "";
			new GetRanking(r, 0).Run(result =>
			{
				loadingHint.SetActive(false);
				ranking.text = string.Join("\n", result.ranking.Select(e => e.pos + ". " + e.name + " " + e.score.ToString("N0")));
			});
		}
	}
}
