/*
 * Shows one sector of Models.map by index and, on attack, fades to the battle start against its
 * garrison. The title names the region of the user's current iteration, not the sector.
 */
using System.Linq;
using battle;
using drataVio.models;
using scene;
using scene.transitions;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// A sector of the current region: its name and garrison; attacking opens the battle start.
	/// </summary>
	public class SectorDetailsPage : Page
	{
		public Text sectorName;
		public Text units;

		private Map.Sector _sector;

		public override string GetTitle()
		{
			return Models.map.GetRegionName(Models.user.iteration);
		}

		public void SetData(int sectorIndex)
		{
			_sector = Models.map.sectors[sectorIndex];
			sectorName.text = _sector.name;
			units.text = string.Join("\n", _sector.units.Select(u => u.Value + " " + Models.con.units[u.Key].GetTitle()));
		}

		public void OnAttackClick()
		{
			// The defenders take the sector's name and faction, with the user's iteration as their
			// region.
			var profile = new NpcProfile { name = _sector.name, faction = _sector.faction, region = Models.user.iteration };
			Window.Hide();
			Transitions.FadeTo(Controllers.battle.GetBattleStart(new BattleTargetModel(_sector.sectorID, profile, _sector.units, _sector.positions, "")));
		}
	}
}
