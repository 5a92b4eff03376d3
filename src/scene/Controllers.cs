using drataVio.map;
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
		public IntroController _intro;
		public battle.BattleController _battle;
		public MapController _map;
		public drataVio.tutorial.QuestTutorial _questTutorial;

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

		public static IntroController intro
		{
			get { return _instance._intro; }
		}

		public static battle.BattleController battle
		{
			get { return _instance._battle; }
		}

		public static MapController map
		{
			get { return _instance._map; }
		}

		public static drataVio.tutorial.QuestTutorial questTutorial
		{
			get { return _instance._questTutorial; }
		}

		void Awake()
		{
			_instance = this;
		}
	}
}
