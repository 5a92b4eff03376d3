/*
 * A money overview page. While it is enabled, it listens for town and ware model changes and
 * rebuilds on each one. Refresh keeps only the money-producing buildings, fills one pooled row for
 * each, and sums their effect and stored wares. It then updates the production, storage, energy
 * and summary widgets. The wares sum it stores decides whether OnFetchAllClick may run
 * TransferAllWares.
 */
using drataVio.core;
using drataVio.models;
using drataVio.core.actions;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class MoneyPage : Page
	{
		[Header("Production overview")]
		public Image productionDisplay;
		public Image productionDisplayBg;
		public Text productionText;
		public Text productionPercent;

		[Header("Storage overview")]
		public Image storageDisplay;
		public Text storageText;
		public Text storagePercent;

		[Header("Energy overview")]
		public Image energyDisplay;
		public Image energyDisplayBg;
		public Text energyText;
		public Text energyPercent;

		[Header("Details")]
		public Transform moneyInfoContainer;
		public MoneyInfoItem moneyInfoPrefab;

		[Header("Summary")]
		public Slider totalStorageDisplay;
		public Text totalProduction;
		public Text totalStorage;
		
		[Header("Background sprites")]
		public Sprite redIconBg;
		public Sprite greenIconBg;

		private GOPool<MoneyInfoItem> _moneyInfoItems;
		/// <summary>
		/// Sum of wares held in money buildings at the last Refresh. It is 0 until Refresh first
		/// runs.
		/// </summary>
		private int                   _waresTotal;

		public override string GetTitle()
		{
			return Models.i18n.Get("moneyOverview");
		}

		private void Awake()
		{
			_moneyInfoItems = GOPool.Create<MoneyInfoItem>(moneyInfoPrefab);
		}

		private void OnEnable()
		{
			// The listener is added on enable and removed on disable, so a hidden page is never
			// refreshed.
			Models.AddListener(Models.Types.town | Models.Types.wares, Refresh);
		}

		private void OnDisable()
		{
			Models.RemoveListener(Refresh);
		}

		private void Refresh()
		{
			float productionTotal = 0;
			int   waresTotal      = 0;
			int   maxWaresTotal   = 0;

			float energyLevel = Models.town.GetEnergyLevel();

			// Mark and Trim bracket the AddTo calls, and each pass adds exactly one row per money
			// building.
			_moneyInfoItems.Mark();
			foreach (Town.Building building in Models.town.buildings.Values)
			{
				// A building counts only if its config has class "production" and resource
				// "money".
				if (building.GetCon().clazz != "production" || building.GetCon().resource != "money")
				{
					continue;
				}

				_moneyInfoItems.AddTo(moneyInfoContainer).Init(building, energyLevel);
				productionTotal += building.primaryEffect;

				waresTotal    += building.wares;
				maxWaresTotal += building.maxWares;
			}

			_moneyInfoItems.Trim();
			
			// Example: producers whose primaryEffect values sum to 1000, at energy level 0.8, show
			// an output of 800.
			float productionOutput = productionTotal * energyLevel;
			SetProduction(productionOutput, energyLevel);
			SetStorage();
			SetEnergy();
			SetTotals(productionOutput, waresTotal, maxWaresTotal);

			_waresTotal = waresTotal;
		}

		private void SetProduction(float productionTotal, float energyLevel)
		{
			// The icon turns green at 0.9 or above, so 0.9 is green and 0.89 is red.
			// Image.fillAmount clamps to the range 0 to 1.
			productionDisplay.sprite = productionDisplayBg.sprite = energyLevel >= 0.9f ? greenIconBg : redIconBg;
			productionDisplay.fillAmount = energyLevel;
			productionText.text = Models.i18n.Get("outpost.resourceData.text", "prod", productionTotal.ToString("N0"));
			productionPercent.text = energyLevel.ToString("P0");
		}

		private void SetEnergy()
		{
			float uncappedEnergy = Models.town.GetUncappedEnergy();
			// fillAmount clamps the uncapped value, but the percent text shows it raw.
			energyDisplay.sprite = energyDisplayBg.sprite = uncappedEnergy >= 0.9f ? greenIconBg : redIconBg;
			energyDisplay.fillAmount = uncappedEnergy;
			energyPercent.text = uncappedEnergy.ToString("P0");
			energyText.text = Models.town.GetEnergyGain().ToString("N0") + " / " + Models.town.GetEnergyLoss().ToString("N0");
		}

		private void SetStorage()
		{
			// These are the town-wide money totals, not the per-building sums used by SetTotals.
			// Dividing float by int gives a float ratio, and a zero maximum gives infinity or NaN.
			float waresTotal    = Models.town.wares.money;
			int   maxWaresTotal = Models.town.maxWares.money;
			float fillAmount    = waresTotal / maxWaresTotal;
			storageDisplay.fillAmount = fillAmount;
			storageText.text          = waresTotal.ToString("N0") + " / " + maxWaresTotal.ToString("N0");
			storagePercent.text       = fillAmount.ToString("P0");
		}

		private void SetTotals(float productionTotal, int waresTotal, int maxWaresTotal)
		{
			totalProduction.text   = Models.i18n.Get("outpost.resourceData.text", "prod", $"{productionTotal:N0}");
			totalStorage.text = $"{waresTotal:N0} / {maxWaresTotal:N0}";
			// maxValue is set before value because Slider clamps value to its current range.
			totalStorageDisplay.maxValue = maxWaresTotal;
			totalStorageDisplay.value = waresTotal;
		}

		public void OnFetchAllClick()
		{
			// Example: with a max money production of 5000, the buildings must hold more than 50
			// wares.
			if(_waresTotal <= 0.01 * Models.town.maxProduction["money"])
				return;

			// A transfer is also skipped when town money storage is already full.
			if (Models.town.wares.money >= Models.town.maxWares.money)
				return;

			new TransferAllWares().Run();
		}
	}
}
