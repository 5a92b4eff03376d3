using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	/// <summary>
	/// The full-screen training of units: each unlocked battle unit with its training, changed on
	/// a copy and saved with the button; the training hints show on opening.
	/// </summary>
	public class Training : FullscreenWindow
	{
		public UnitDisplay unitPrefab;
		public Transform content;
		public Button saveButton;

		private readonly Dictionary<string, UnitDisplay> _displays = new Dictionary<string, UnitDisplay>();
		private Dictionary<string, Town.UnitTraining> _training;

		private void OnEnable()
		{
			_training = new Dictionary<string, Town.UnitTraining>();
			foreach (var unit in Models.con.units.Values.Where(u => u.clazz == "battle" && u.IsUnlocked()))
			{
				Models.town.training.TryGetValue(unit.type, out var saved);
				_training[unit.type] = new Town.UnitTraining { power = saved?.power ?? 0, health = saved?.health ?? 0, medEvac = saved?.medEvac ?? 0 };
				if (!_displays.TryGetValue(unit.type, out var display))
				{
					display = _displays[unit.type] = Instantiate(unitPrefab, content);
					display.name = unit.type;
				}
				display.Enable(unit.type, _training[unit.type]);
			}
			Feedback
				.AddTutorialStep(Tutorial.NoTrainingGroundsStep())
				.AddTutorialStep(Tutorial.TrainingStep())
				.MaybeShowTutorial();
		}

		public void OnSaveClick()
		{
			new SetTraining(new ActionButton(saveButton), _training).Run();
		}
	}
}
