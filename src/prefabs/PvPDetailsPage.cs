using System.Linq;
using drataVio.models;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// The opponent found for a duel: the units that defend their town.
	/// </summary>
	public class PvPDetailsPage : Page
	{
		public Text units;

		public override string GetTitle()
		{
			return Models.i18n.Get("pvp.title");
		}

		public void UpdateData(Duel duel)
		{
			units.text = string.Join("\n", duel.units.Select(u => u.Value + " " + Models.con.units[u.Key].GetTitle()));
			Feedback.AddTutorialStep(drataVio.tutorial.Tutorial.PVPStep()).MaybeShowTutorial();
		}
	}
}
