using UnityEngine;

namespace prefabs.rankings
{
	/// <summary>
	/// The payload of a rankings tab: which ranking it shows.
	/// </summary>
	public class RankingNavItem : MonoBehaviour
	{
		public string rankingType;

		public Ranking ranking => Ranking.Of(rankingType);
	}
}
