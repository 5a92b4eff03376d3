using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using static drataVio.models.Town;

namespace prefabs
{
	/// <summary>
	/// One unit on the training page: its picture and name, and a slider per skill, up to the
	/// constants' maximum, that changes the unit's training.
	/// </summary>
	public class TrainingUnit : MonoBehaviour
	{
		public Text title;
		public RawImage image;
		public Slider power;
		public Slider health;
		public Slider medEvac;

		private UnitTraining _training;

		private void Awake()
		{
			power.onValueChanged.AddListener(_ => Read());
			health.onValueChanged.AddListener(_ => Read());
			medEvac.onValueChanged.AddListener(_ => Read());
		}

		public void SetUnitType(string unitType)
		{
			title.text = Models.con.units[unitType].GetTitle();
		}

		public void SetRenderTexture(RenderTexture texture)
		{
			image.texture = texture;
		}

		/// <summary>
		/// Shows the training; the sliders change it from then on.
		/// </summary>
		public void Refresh(UnitTraining training)
		{
			_training = null;
			var game = Models.con.game;
			Set(power, game.maxSkillPower, training.power);
			Set(health, game.maxSkillHealth, training.health);
			Set(medEvac, game.maxSkillMedEvac, training.medEvac);
			_training = training;
		}

		private static void Set(Slider slider, int max, int value)
		{
			slider.maxValue = max;
			slider.value = value;
		}

		private void Read()
		{
			if (_training == null)
				return;
			_training.power = (int)power.value;
			_training.health = (int)health.value;
			_training.medEvac = (int)medEvac.value;
		}
	}
}
