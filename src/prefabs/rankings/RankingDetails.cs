using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using drataVio;
using drataVio.core.actions;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
	/// <summary>
	/// The ranked rows of one ranking and month, and the month selector of the halls of fame; the
	/// next chunk loads when the list is scrolled to its end.
	/// </summary>
	public class RankingDetails : MonoBehaviour
	{
		public Text list;
		public YearMonthSelector yearMonthSelector;
		public ScrollRect scrollRect;

		private readonly List<GetRanking.Entry> _entries = new List<GetRanking.Entry>();
		private Ranking _ranking;
		private int _yearMonthIndex;
		private int _range;
		private bool _loading;

		private void Awake()
		{
			scrollRect.onValueChanged.AddListener(position =>
			{
				if (position.y <= 0)
					LoadNextChunk();
			});
		}

		public void SetData(Ranking ranking, int yearMonthIndex, GetRanking.Entry[] entries, int chunkSize, int range)
		{
			_ranking = ranking;
			_yearMonthIndex = yearMonthIndex;
			_range = range;
			_loading = false;
			_entries.Clear();
			Append(entries);
		}

		/// <summary>
		/// The rows after those shown, of the same ranking and month; a hall of fame asks for its month.
		/// </summary>
		private void LoadNextChunk()
		{
			if (_loading || _ranking == null || _entries.Count >= _range)
				return;
			_loading = true;
			var ranking = _ranking;
			if (ranking == Ranking.Hof || ranking == Ranking.GroupHof)
				new GetRankingHof(ranking, _entries.Count, _yearMonthIndex).Run(r => { if (ranking == _ranking) Append(r.ranking); });
			else
				new GetRanking(ranking, _entries.Count).Run(r => { if (ranking == _ranking) Append(r.ranking); });
		}

		private void Append(GetRanking.Entry[] entries)
		{
			_loading = false;
			_entries.AddRange(entries);
			list.text = _entries.Count > 0 ? Lines(_entries.ToArray()) : drataVio.models.Models.i18n.Get("ranking.empty");
		}

		public static string Lines(GetRanking.Entry[] entries)
		{
			return string.Join("\n", entries.Select(e => e.pos + ". " + e.name + " " + e.score.ToString("N0")));
		}
	}
}
