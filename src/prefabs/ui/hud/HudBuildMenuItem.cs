/*
 * One row of the build menu's infinite scroller, showing a building's icon, name and level along
 * with the controls that match its upgrade state. SetData stores the building and draws the fixed
 * parts, then Refresh hides every optional control. Refresh then re-enables only the controls for
 * the reason Models.town.MayUpgrade returns: requirement info, max level, a running upgrade with a
 * per-tick countdown, or costs plus an upgrade button. Upgrade and complete clicks both go through
 * BuildingHelper.HandleUpgrade.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.models;
using models.types;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui.hud
{
	public sealed class HudBuildMenuItem : InfiniteScroller<Town.Building>.Entry
	{
		[Header("Init View")] 
		public Image buildingIcon;
		public Text buildingName;
		
		[Header("Refresh Data")] 
		public Text levelText;
		public GameObject costsContainer;
		public UpgradeResource money;
		public Text time;
		public GameObject upgradeContainer;
		public Text countdown;
		public Button upgradeButton;
		public Button completeButton;
		public GameObject infoContainer;
		public Text requirementText;
		public Button infoButton;
		
		Town.Building _model;
		private Town.NextEntry _nextBuilding;
		/// <summary>
		/// Countdown timer that exists only while the shown building is upgrading; Refresh
		/// deregisters it before drawing again.
		/// </summary>
		private TimerController.Timer _timer;

		public override void SetData(Town.Building building)
		{
			_model = building;
			
			buildingIcon.sprite = ResourceHolder.buildingGoldNamed[_model.type];
			buildingName.text = _model.GetName();
			
			Refresh();
		}
		
		public void OnInfoClick()
		{
			Sound.BUTTON.Play();
			
			Window.Show<BuildingUpgradePage>(e => e.SetType(_model.type));
		}

		public void OnUpgradeClick()
		{
			BuildingHelper.HandleUpgrade(upgradeButton, _model);
		}
		
		public void OnCompleteClick()
		{
			BuildingHelper.HandleUpgrade(completeButton, _model);
		}
		
		private void Refresh()
		{
			// A recycled row may still own the previous building's timer, whose ticks would
			// otherwise keep overwriting this row's time and countdown texts.
			if (_timer != null)
			{
				TimerController.DeregisterTimer(_timer);
				_timer = null;
			}

			Constants.Building con = _model.GetCon();
			// For example, level 3 with maxLevel 10 shows "3 | 10".
			levelText.text = _model.level + " | " + con.maxLevel;
			time.text = Utilities.FormatTime(_model.upgradeDuration);

			// Everything starts hidden so each case below only turns on what it needs.
			upgradeButton.SetActive(false);
			completeButton.SetActive(false);
			costsContainer.SetActive(false);
			upgradeContainer.SetActive(false);
			infoContainer.SetActive(false);
			infoButton.SetActive(false);

			Town.FailureReason reason = Models.town.MayUpgrade(_model);

			switch (reason)
			{
				case Town.FailureReason.Outpost:
				{
					string waretype = Constants.Outpost.SHOP_TO_WARETYPE[_model.type];
					requirementText.text = Models.i18n.Get("outpost.title."+waretype);
					
					infoContainer.SetActive(true);
					infoButton.SetActive(true);
				}
					break;
				case Town.FailureReason.Requirements:
				{
					// Takes the first requirement whose building is still below the required
					// level; if none is below, FirstOrDefault yields a default pair with a null
					// key.
					KeyValuePair<string, int> buildingRequirement = _model.buildingRequirements.FirstOrDefault(v => Models.town.buildings[v.Key].level < v.Value);
					requirementText.text = Models.i18n.Get("building."+buildingRequirement.Key+".name");
					
					infoContainer.SetActive(true);
					infoButton.SetActive(true);
				}
					break;
				case Town.FailureReason.MaxLevel:
					requirementText.text = Models.i18n.Get("maxLevelReached");
					
					infoContainer.SetActive(true);
					break;
				case Town.FailureReason.Upgrading:
				{
					_nextBuilding = _model.GetNext();
					
					completeButton.SetActive(true);
					// Ticks once right away, so the texts are correct before the first timer
					// callback; the remaining time is measured against server time.
					double remaining = (_nextBuilding.dtEnd - App.ServerNow).TotalSeconds;
					OnSecondTick(remaining);
					_timer = TimerController.RegisterTimer(_nextBuilding.dtEnd, OnSecondTick, 1);
					upgradeContainer.SetActive(true);
				}
					break;
				case Town.FailureReason.None:
					money.SetValues(_model.upgradeCosts.money, Models.town.wares.money);

					costsContainer.SetActive(true);
					upgradeButton.SetActive(true);
					break;
				default:
					break;
			}
		}
		
		private void OnSecondTick(double remaining)
		{
			double full = (_nextBuilding.dtEnd - _nextBuilding.dtStart).TotalSeconds;

			// For example, a 100 s upgrade with 25 s left gives a progress of 0.75, which P0
			// formats as a whole percentage, 75.
			double progress = 1 - remaining / full;
			string countdownText = progress.ToString("P0");

			time.text = Utilities.FormatTime(remaining);
			countdown.text = countdownText;
		}
	}
}
