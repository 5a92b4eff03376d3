/*
 * Shows an outpost sector's garrison and the time left until its dtEnd, and its attack builds a
 * battle target from that sector. SetData must come before GetTitle or the attack click, since
 * both read _sector.
 */
using System.Linq;
using battle;
using drataVio.core;
using drataVio.models;
using scene;
using scene.transitions;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// Robbers on one of the user's outposts: the time they have left and their garrison;
	/// attacking them opens the battle start.
	/// </summary>
	public class OutpostDetailsPage : Page
	{
		public Text countdown;
		public Text units;

		private Map.OutpostSector _sector;
		private TimerController.Timer _timer;

		public override string GetTitle()
		{
			return Models.i18n.Get("outpost.title." + _sector.wareType);
		}

		private void OnDisable()
		{
			TimerController.DeregisterTimer(_timer);
		}

		public void SetData(Map.OutpostSector sector)
		{
			_sector = sector;
			// One line per unit type: the amount, a space, then the unit's title.
			units.text = string.Join("\n", sector.units.Select(u => u.Value + " " + Models.con.units[u.Key].GetTitle()));
			// SetData can run again on a shown page, so the old timer is dropped before a new one
			// is registered.
			TimerController.DeregisterTimer(_timer);
			OnTick((sector.dtEnd - drataVio.App.ServerNow).TotalSeconds);
			_timer = TimerController.RegisterTimer(sector.dtEnd, OnTick, 1, Close);
		}

		private void OnTick(double remaining)
		{
			countdown.text = Utilities.FormatTime(remaining);
		}

		public void OnAttackClick()
		{
			// The robbers fight as a regional NPC named like the page title, with the outpost id
			// in place of a region.
			var profile = new NpcProfile { name = Models.i18n.Get("outpost.title." + _sector.wareType), faction = "regional", region = _sector.outpostID };
			Window.Hide();
			Transitions.FadeTo(Controllers.battle.GetBattleStart(new BattleTargetModel(_sector.sectorID, profile, _sector.units, _sector.positions, "")));
		}
	}
}
