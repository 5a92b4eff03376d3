/*
 * Popup slider for picking how many units of one type to assign in battle setup. SetData stores
 * the unit, an optional existing UnitController and the count already assigned, then sets the
 * slider range from the town total given by the last SetMaxUnits call. SetMaxUnits recomputes the
 * range while the popup is visible. OnSliderChange updates the label and swaps confirm for remove
 * when the value equals the existing assignment. ToUnitModel turns the slider value into an
 * opponent-party UnitModel.
 */
using System.Linq;
using battle;
using drataVio.core;
using drataVio.models;
using static drataVio.models.Constants;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battle {

public class UnitAmountSelector : MonoBehaviour {

	public Image unitImage;
	
	public Slider slider;

	public Text unitsNum;

	public DamageMatrix damageMatrix;

	public Button confirmButton;

	public Button removeButton;

	public Button closingPane;

	private Unit _unitCon;

	private UnitController _unit;

	private int _alreadyAssigned;
	
	/// <summary>
	/// Town unit total from the last SetMaxUnits call; 0 until it is called.
	/// </summary>
	private int _townUnits;

	
	
	void OnEnable() {
		closingPane.SetActive(true);
	}

	void OnDisable() {
		closingPane.SetActive(false);
	}
	
	public void Close() {
		slider.value = 0;
		gameObject.SetActive(false);
	}
	
	public void SetData(Unit unit, UnitController assignedUnit, int alreadyAssigned) {
		_unitCon = unit;
		_unit = assignedUnit;
		_alreadyAssigned = alreadyAssigned;
		
		// Types missing from battleUnits are mapped through defenseUnit2battleUnit to find the
		// face icon to show.
		var unitImageType = Models.con.battleUnits.Any(x => x.type == unit.type) ? unit.type : Models.con.defenseUnit2battleUnit[unit.type];
		unitImage.sprite = ResourceHolder.unitFaceActiveIconsNamed[unitImageType];
		
		damageMatrix.ShowWith(unit);
		
		// Example: 100 town units, 30 already assigned and an existing start amount of 20 gives
		// left 70, max 90 and value 20.
		var left = _townUnits - alreadyAssigned;
		if (_unit && _unit.model.startAmount > 0) {
			slider.maxValue = _unit.model.startAmount + left;
			slider.value = _unit.model.startAmount;
		} else {
			// With no existing assignment, the slider starts at its maximum, all units left.
			slider.value = slider.maxValue = left;
		}
	}
	
	public void SetMaxUnits(int newVal) {
		// An unchanged total skips the slider update.
		if (newVal == _townUnits) {
			return;
		}

		_townUnits = newVal;
		if (gameObject.activeSelf) {
			var startUnits = _unit == null ? 0 : _unit.model.startAmount;
			// Uses the same formula as SetData. Unity's Slider clamps its value into the new
			// range, and OnSliderChange then refreshes label and buttons.
			slider.maxValue = startUnits + _townUnits - _alreadyAssigned;

			OnSliderChange();
		}
	}

	public void SetImage(Sprite image) {
		unitImage.sprite = image;
	}

	public UnitController GetUnitController() {
		return _unit;
	}

	public UnitModel ToUnitModel() {
		return new UnitModel(BattlePartyType.OPPONENT, _unitCon.type, (int) slider.value);
	}
	
	
	public void OnUnitHelpClick() {
		Sound.BUTTON.Play();
		Fullscreen.Show<prefabs.battleGuide.BattleGuide>(p => p.ShowUnitChapter(_unitCon.type));
	}

	public void OnSliderChange() {
		unitsNum.text = slider.value.ToString("N0");
		// The label flips to the side of the handle with more room. With max 90, value 50 aligns
		// left and value 40 aligns right.
		unitsNum.alignment = slider.value > slider.maxValue / 2 ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;

		// Remove shows only when an existing unit's start amount is selected again. Without an
		// existing unit, confirm always shows.
		var showRemoveButton = _unit && (int) slider.value == _unit.model.startAmount;
		removeButton.SetActive(showRemoveButton);
		confirmButton.SetActive(!showRemoveButton);
	}
	
}

}
