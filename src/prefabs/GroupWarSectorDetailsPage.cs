using System.Linq;
using battle;
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;
using scene;
using scene.transitions;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// A sector of the group war: who holds it, its points and garrison. A sector the user holds
	/// can't be attacked; a free one is attacked as a plain garrison.
	/// </summary>
	public class GroupWarSectorDetailsPage : Page
	{
		public Text owner;
		public Text points;
		public Text units;
		public Button attackButton;

		private Group.GroupWar.Sector _sector;

		public override string GetTitle()
		{
			return Models.i18n.Get("groupSectorTitle");
		}

		public void SetData(int sectorIndex)
		{
			_sector = Models.group.groupWar.sectors[sectorIndex];
			var profile = _sector.owner as IUserProfile;
			owner.text = _sector.owner != null ? _sector.owner.name : "-";
			points.text = _sector.points.ToString("N0");
			units.text = string.Join("\n", (_sector.units ?? new System.Collections.Generic.Dictionary<string, int>()).Select(u => u.Value + " " + Models.con.units[u.Key].GetTitle()));
			attackButton.SetActive(profile == null || !profile.IsMyUser() && profile.group?.groupID != Models.group.groupID);
		}

		public void OnAttackClick()
		{
			var profile = _sector.owner ?? new NpcProfile { name = Models.i18n.Get("groupSectorTitle"), faction = "regional" };
			Window.Hide();
			Transitions.FadeTo(Controllers.battle.GetBattleStart(new BattleTargetModel(_sector.sectorID, profile, _sector.units, _sector.positions, _sector.skin)));
		}
	}
}
