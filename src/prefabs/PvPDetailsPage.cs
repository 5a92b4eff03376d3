using System.Linq;
using battle;
using drataVio.models;
using scene;
using scene.transitions;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// The opponent found for a duel: the units that defend their town, and the attack on it.
	/// </summary>
	public class PvPDetailsPage : Page
	{
		public Text units;

		private Duel _duel;

		public override string GetTitle()
		{
			return Models.i18n.Get("pvp.title");
		}

		public void UpdateData(Duel duel)
		{
			_duel = duel;
			units.text = string.Join("\n", duel.units.Select(u => u.Value + " " + Models.con.units[u.Key].GetTitle()));
			Feedback.AddTutorialStep(drataVio.tutorial.Tutorial.PVPStep()).MaybeShowTutorial();
		}
	
		public void OnAttackClick()
		{
			Window.Hide();
			Transitions.FadeTo(Controllers.battle.GetBattleStart(new BattleTargetModel(Constants.Sector.DUEL_SECTOR_ID, _duel.opponent, _duel.units, _duel.positions, _duel.skin)));
		}
	}
}
