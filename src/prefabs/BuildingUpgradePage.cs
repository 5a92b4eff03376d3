using drataVio.core.actions;
using drataVio.models;
using prefabs.ui;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// A building's page: its level, the next level shown in the render with its cost and time, and
	/// the button that upgrades it, buys what is missing or finishes the running upgrade. A building
	/// that may not be upgraded shows why.
	/// </summary>
	public class BuildingUpgradePage : Page
	{
		public BuildingRender render;
		public Text levelText;
		public UpgradeResource money;
		public UpgradeResource time;
		public UpgradeButton2 upgradeButton;
		public Text reasonText;

		private string _type;

		public override string GetTitle()
		{
			return Models.i18n.Get("building." + _type + ".name");
		}

		public void SetType(string type)
		{
			_type = type;
		}

		void OnEnable()
		{
			ChangeEventSource<Town>.Changed += Refresh;
		}

		void OnDisable()
		{
			ChangeEventSource<Town>.Changed -= Refresh;
		}

		public void OnUpgradeClick()
		{
			BuildingHelper.HandleUpgrade(upgradeButton, Models.town.buildings[_type]);
		}

		private void Refresh()
		{
			Town.Building building = Models.town.buildings[_type];
			Town.FailureReason reason = Models.town.MayUpgrade(building);

			levelText.text = Models.i18n.Get("levelShort") + " " + building.level + " / " + building.GetCon().maxLevel;
			render.SetModel(building, reason != Town.FailureReason.MaxLevel);
			money.SetValues(building.upgradeCosts.money, Models.town.wares.money);
			time.SetBuildingTime(building.upgradeDuration);

			bool upgrading = reason == Town.FailureReason.Upgrading;
			upgradeButton.interactable = reason == Town.FailureReason.None || upgrading;
			reasonText.text = reason == Town.FailureReason.None || upgrading ? "" : Models.i18n.Get("upgrade.reason." + reason);

			// Coins are asked for when the running upgrade is finished now, or when money or the
			// builder is missing.
			int coins = upgrading ? building.GetNext().GetCompletionCoins()
				: BuyAndStart.GetCoinsForCost(building.upgradeCosts) + Models.town.GetJobCoins();
			upgradeButton.SetStyle(coins > 0 ? UpgradeButton2.Style.COINS : UpgradeButton2.Style.DEFAULT);
			upgradeButton.SetLabel(coins > 0 ? Models.i18n.Get(upgrading ? "upgrade.finish" : "upgrade.buyAndStart", "coins", coins.ToString("N0"))
				: Models.i18n.Get(building.level > 0 ? "upgrade.upgrade" : "upgrade.build"));
		}
	}
}
