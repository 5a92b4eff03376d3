using UnityEngine;

namespace prefabs.rankings
{
	/// <summary>
	/// One kind of ranking view inside the rankings page; it fills the page's shared panels.
	/// </summary>
	public abstract class ARankingPage : MonoBehaviour
	{
		public RankingPageController parent;

		public abstract void Show();

		public abstract void Show(Ranking ranking);

		/// <summary>
		/// Drops what the page runs (timers) before another page takes over.
		/// </summary>
		public abstract void ResetPage();
	}
}
