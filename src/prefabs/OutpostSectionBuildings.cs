/*
 * Outpost section that shows the production, depot, transport and shop buildings for the current
 * type, found through Outpost's type-to-building maps. When the type's transport reports its
 * outpost as being robbed, an overlay counts down to the outpost sector's end time. A timer drives
 * that countdown; it is replaced at each refresh and cleared on disable, which also hides the
 * overlay.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using static drataVio.models.Constants;
using static drataVio.models.Map;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	[DisallowMultipleComponent]
	public class OutpostSectionBuildings : AOutpostSection
	{
		public OutpostBuilding production;
		public OutpostBuilding storage;
		public OutpostBuilding transport;
		public OutpostBuilding shop;
		public GameObject robberyOverlay;
		public Text countdown;

		private TimerController.Timer _timer;
		private void OnDisable()
		{
			ClearTimer();
			robberyOverlay.SetActive(false);
		}

		protected override void Refresh()
		{
			var town = Models.town;
			production.Init(town.buildings[Outpost.WARETYPE_TO_PRODUCTION[_type]]);
			storage.Init(town.buildings[Outpost.WARETYPE_TO_DEPOT[_type]]);
			transport.Init(town.buildings[Outpost.WARETYPE_TO_TRANSPORT[_type]]);
			shop.Init(town.buildings[Outpost.WARETYPE_TO_SHOP[_type]]);
			AdjustOutpostRobberyDisplay(Models.map.transports[_type]);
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

		private void AdjustOutpostRobberyDisplay(Transport transp)
		{
			ClearTimer();
			if (!transp.IsOutpostBeingRobbed())
			{
				robberyOverlay.SetActive(false);
				return;
			}
			var outpostSector = Models.map.OutpostSectorOrDefault(transp.outpostID);
			_timer = TimerController.RegisterTimer(outpostSector.dtEnd, OnCountdownTick, 1);
			// Ticks once right away, so the countdown is filled before the first timer callback.
			OnCountdownTick((outpostSector.dtEnd - App.ServerNow).TotalSeconds);
			robberyOverlay.SetActive(true);
		}

		private void OnCountdownTick(double remaining)
		{
			countdown.text = Utilities.FormatTime(remaining).Color(models.VikColor.BLUE);
		}

		public void OnRobberyIconClick()
		{
			// Looks the sector up again at click time and does nothing if it is missing; otherwise
			// it closes the fullscreen window and opens the sector's details window.
			var outpostSector = Models.map.OutpostSectorOrDefault(Models.map.transports[_type].outpostID);
			if (outpostSector == null)
			{
				return;
			}
			Fullscreen.Hide();
			Window.Show<OutpostDetailsPage>(p => p.SetData(outpostSector));
		}
	}
}
