using drataVio.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui.hud
{
	/// <summary>
	/// The player's money, coins and energy at the top of the HUD; the money opens its overview,
	/// the coins the coin shop.
	/// </summary>
	public class HudResources : MonoBehaviour
	{
		public Text money;
		public Text coins;
		public Text energy;

		void OnEnable()
		{
			ChangeEventSource<Town>.Changed += Refresh;
			ChangeEventSource<User>.Changed += Refresh;
		}

		void OnDisable()
		{
			ChangeEventSource<Town>.Changed -= Refresh;
			ChangeEventSource<User>.Changed -= Refresh;
		}

		public void OnMoneyClick()
		{
			Sound.BUTTON.Play();
			Window.Show<MoneyPage>();
		}

		public void OnCoinsClick()
		{
			Sound.BUTTON.Play();
			scene.ui.UiController.overlay.ShowCoinShop();
		}

		/// <summary>
		/// Waits until both the town and the user are loaded.
		/// </summary>
		private void Refresh()
		{
			if (Models.town == null || Models.user == null)
			{
				return;
			}

			money.text = Models.town.wares.money.ToString("N0") + " / " + Models.town.maxWares.money.ToString("N0");
			coins.text = Models.user.coin.ToString("N0");
			energy.text = Models.town.GetEnergyLevel().ToString("P0");
		}
	}
}
