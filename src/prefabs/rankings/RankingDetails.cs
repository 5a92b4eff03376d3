using System;
using System.Globalization;
using System.Linq;
using drataVio;
using drataVio.core.actions;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
	/// <summary>
	/// The ranked rows of one chunk, and the month selector of the halls of fame.
	/// </summary>
	public class RankingDetails : MonoBehaviour
	{
		public Text list;
		public YearMonthSelector yearMonthSelector;

		public void SetData(Ranking ranking, int yearMonthIndex, GetRanking.Entry[] entries, int chunkSize, int range)
		{
			list.text = entries.Length > 0 ? Lines(entries) : drataVio.models.Models.i18n.Get("ranking.empty");
		}

		public static string Lines(GetRanking.Entry[] entries)
		{
			return string.Join("\n", entries.Select(e => e.pos + ". " + e.name + " " + e.score.ToString("N0")));
		}
	}
}
