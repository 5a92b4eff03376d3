using drataVio.town;
using prefabs.ui;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// The scene's controllers in one place: the static getters read the fields wired in the scene,
	/// so they need Awake to have run.
	/// </summary>
	public class Controllers : MonoBehaviour
	{
		private static Controllers _instance;

		public BattleGuideArea _battleGuideArea;
		public TownController _town;
		public SpecialEventsController _specialEvents;

		public static BattleGuideArea battleGuideArea
		{
			get { return _instance._battleGuideArea; }
		}

		public static TownController town
		{
			get { return _instance._town; }
		}

		public static SpecialEventsController specialEvents
		{
			get { return _instance._specialEvents; }
		}

		void Awake()
		{
			_instance = this;
		}
	}
}
