using UnityEngine;

namespace prefabs.shop
{
	/// <summary>
	/// The shop's fullscreen window; its pages (coins, skins…) are children named by page.
	/// </summary>
	public class Shop : FullscreenWindow
	{
		public Transform pages;

		/// <summary>
		/// Shows the named page and hides the others.
		/// </summary>
		public void ShowPage(string page)
		{
			foreach (Transform p in pages)
			{
				p.gameObject.SetActive(p.name == page);
			}
		}
	}
}
