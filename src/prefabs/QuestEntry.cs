using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// One quest of the quest book: its title, its objectives and the button that tracks it.
	/// </summary>
	public class QuestEntry : MonoBehaviour
	{
		public Text title;
		public Text objectives;
		public Button trackButton;
	}
}
