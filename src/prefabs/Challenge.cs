using System.Linq;
using drataVio.models;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// The challenge: its ranks, each with the rank points it needs and its award.
	/// </summary>
	public class Challenge : FullscreenWindow
	{
		public Text ranks;

		private void OnEnable()
		{
			var con = Models.con;
			ranks.text = string.Join("\n", con.challengeRanks.Select((rank, i) => Models.i18n.Get("challenge.rank", "rank", rank.ToString(),
				"points", con.challengeRankPoints[i].ToString("N0"),
				"award", string.Join(", ", con.challengeAwards[i].Select(r => r.amount.ToString("N0") + " " + Models.i18n.Get("ware." + r.type))))));
		}
	}
}
