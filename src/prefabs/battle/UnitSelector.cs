using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battle {

/// <summary>
/// One unit type's button in a battle HUD, named by the type: a bar with the units assigned out
/// of the most that may be, a selected mark, and a tap that opens the amount picker.
/// </summary>
public class UnitSelector : MonoBehaviour {

	public Button button;

	public Slider slider;

	public Text amount;

	public GameObject selectedMark;

	public Animator animator;

	public bool HasAssignedUnits {
		get { return slider.value > 0; }
	}

	public void Reset() {
		SetSlider(0, (int) slider.maxValue);
		Select(false);
		Enable(true);
	}

	public void SetSlider(int value, int max) {
		slider.maxValue = max;
		slider.value = value;
		amount.text = value.ToString("N0");
	}

	public void SetMaxUnits(int max) {
		SetSlider((int) slider.value, max);
	}

	public void Select(bool selected) {
		selectedMark.SetActive(selected);
	}

	public void Enable(bool enable) {
		slider.interactable = enable;
	}

	public void PlayActionEffect() {
		animator.SetTrigger("action");
	}
}

}
