/*
 * Card for one town building. Init binds a Town.Building model and its config, then Refresh sets
 * the image, the title with level and maximum, and a class-specific info line. Refresh then shows
 * the state that Models.town.MayUpgrade returns. Upgradable states show money and time costs,
 * blocked ones a requirement or max-level text, and a running upgrade shows a countdown and
 * percentage updated by a TimerController timer. The timer is cleared at each refresh and on
 * disable, so a card registers at most one. Both buttons pass the model to
 * BuildingHelper.HandleUpgrade.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.models;
using static drataVio.models.Constants;
using scene;
using UnityEngine;
using UnityEngine.UI;
using NextEntry = drataVio.models.Town.NextEntry;

namespace prefabs
{
	public class OutpostBuilding : MonoBehaviour
	{
		public Text titleText;
		public Image image;
		
		[Header("Costs and requirements")]
		public GameObject costsContainer;
		public UpgradeResource money;
		public UpgradeResource time;
		public Button upgradeButton;
		public Text requirementText;
		
		[Header("Upgrade active info")]
		public GameObject completeContainer;
		public Text countdown;
		public Button completeButton;
		public GameObject upgradeContainer;
		public Text upgradeText;
		
		[Header("Current Info")]
		public GameObject additionalContainer;
		public Slider additional;
		public Text additionalInfo;

		/// <summary>
		/// The building's config, read for its type, maximum level, class and resource.
		/// </summary>
		private Town.Building _model;
		private Building _con;
		private NextEntry _nextBuilding;
		private TimerController.Timer _timer;

		private void OnDisable()
		{
			ClearTimer();
		}

		private void ClearTimer()
		{
			if (_timer == null)
			{
				return;
			}
			TimerController.DeregisterTimer(_timer);
			_timer = null;
		}

		public void Init(Town.Building model)
		{
			_model = model;
			_con = _model.GetCon();
			Refresh();
		}

		private void Refresh()
		{
			// Clearing first keeps a refresh during an upgrade from leaving the earlier timer
			// registered.
			ClearTimer();
			image.sprite = ResourceHolder.buildingsNamed[_con.type];
			titleText.text = _model.GetName() + " (" + _model.level + "/" + _con.maxLevel + ")";
			SetAdditionalInfo();
			upgradeContainer.SetActive(false);
			costsContainer.SetActive(false);
			completeContainer.SetActive(false);
			requirementText.SetActive(false);
			// All state containers were hidden above, so each case turns on only what it needs:
			// Requirements shows costs plus the unmet requirement, and Outpost shows none.
			var reason = Models.town.MayUpgrade(_model);
			switch (reason)
			{
				case Town.FailureReason.Requirements:
					ShowCosts();
					requirementText.text = Models.town.GetRequirementText(_model);
					requirementText.SetActive(true);
					break;
				case Town.FailureReason.MaxLevel:
					requirementText.text = Models.i18n.Get("maxLevelReached");
					requirementText.SetActive(true);
					break;
				case Town.FailureReason.Upgrading:
					_nextBuilding = _model.GetNext();
					completeContainer.SetActive(true);
					var remaining = (_nextBuilding.dtEnd - App.ServerNow).TotalSeconds;
					// Ticks once right away, so the labels are filled before the first timer
					// callback.
					OnSecondTick(remaining);
					_timer = TimerController.RegisterTimer(_nextBuilding.dtEnd, OnSecondTick, 1);
					upgradeContainer.SetActive(true);
					break;
				case Town.FailureReason.None:
					ShowCosts();
					break;
				default:
					throw new ArgumentOutOfRangeException();
				// Outpost is listed after default, but C# still matches it; only a value that no
				// case lists throws.
				case Town.FailureReason.Outpost:
					break;
			}
		}

		private void ShowCosts()
		{
			money.SetValues(_model.upgradeCosts.money, Models.town.wares.money);
			time.SetBuildingTime(_model.upgradeDuration);
			costsContainer.SetActive(true);
		}

		private void OnSecondTick(double remaining)
		{
			var total = (_nextBuilding.dtEnd - _nextBuilding.dtStart).TotalSeconds;
			// Progress is the share of the upgrade already done; with 3600 s total and 900 s left
			// it is 0.75, shown by "P0" as a whole percentage.
			var progress = 1 - remaining/total;
			upgradeText.text = progress.ToString("P0");
			countdown.text = Utilities.FormatTime(remaining);
		}

		private void SetAdditionalInfo()
		{
			// A level of 0 or below means the building is not built, so the info line is hidden.
			if (_model.level <= 0)
			{
				additionalContainer.SetActive(false);
				return;
			}
			additionalContainer.SetActive(true);
			switch (_con.clazz)
			{
				case "production":
					SetProductionAdditional();
					break;
				case "shelf":
					SetShelfAdditional();
					break;
				case "transport":
					SetTransportAdditional();
					break;
				case "storage":
					SetStorageAdditional();
					break;
			}
		}

		private void SetProductionAdditional()
		{
			additionalInfo.text = Models.i18n.Get("outpost.resourceData.text", "prod", _model.primaryEffect.ToString("N0"));
		}

		private void SetShelfAdditional()
		{
			var wares = _model.wares;
			var maxWares = _model.maxWares;
			// The fill ratio of the building's own wares; 250 of 1000 sets the slider to 0.25.
			additional.value = ((float) wares / maxWares);
			additionalInfo.text = wares.ToString("N0") + " | " + maxWares.ToString("N0");
		}

		private void SetTransportAdditional()
		{
			additionalInfo.text = _model.primaryEffect.ToString("N0");
		}

		private void SetStorageAdditional()
		{
			// Storage shows the town-wide stock of the building's resource, not a per-building
			// amount.
			var wares = Models.town.wares[_con.resource];
			var maxWares = Models.town.maxWares[_con.resource];
			additional.value = ((float) wares / maxWares);
			additionalInfo.text = wares.ToString("N0") + " | " + maxWares.ToString("N0");
		}

		public void OnUpgradeBuildingClick()
		{
			BuildingHelper.HandleUpgrade(upgradeButton, _model);
		}

		public void OnCompleteClick()
		{
			BuildingHelper.HandleUpgrade(completeButton, _model);
		}
	}
}
