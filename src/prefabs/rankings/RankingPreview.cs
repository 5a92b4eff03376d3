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
	/// The leaders of a hall of fame, shown until the player asks for the details.
	/// </summary>
	public class RankingPreview : MonoBehaviour
	{
		public Text leaders;
		public Button button;

		public void SetButtonCallback(Action callback)
		{
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(() => callback());
		}

		public void SetData(GetRanking.Entry[] entries, Ranking ranking)
		{
			leaders.text = RankingDetails.Lines(entries);
		}
	}
}
