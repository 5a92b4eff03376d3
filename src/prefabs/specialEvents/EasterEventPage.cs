/*
 * Easter event progress page, re-rendered from Models.user.easterEvent on each User.Changed while
 * enabled. Init sets the slider range to the eggs needed and shows "eggs / needed". It writes a
 * description with the needed count in blue and enables the claim button once the target is
 * reached. Claiming runs ClaimEasterReward with the "easterEggs" key, tied to the button.
 */
using drataVio.core.actions;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using Extensions = drataVio.core.Extensions;
using models;

namespace prefabs.specialEvents {

public class EasterEventPage : Page {

	public Text description;

	public Slider progress;

	public Text progressText;

	public Button claimReward;
	

	public override string GetTitle() {
		return Models.i18n.Get("easterEvent.pageTitle");
	}


	void OnEnable() {
		User.Changed += OnUserChanged;
	}

	void OnDisable() {
		User.Changed -= OnUserChanged;
	}
	
	void OnUserChanged() {
		Init(Models.user.easterEvent);
	}
	

	public void Init(User.EasterEvent easterData) {
		// With no event data, the page keeps whatever it showed before.
		if (easterData == null) {
			return;
		}
		
		progress.maxValue = easterData.eggsNeeded;
		progress.value = easterData.eggs;

		progressText.text = easterData.eggs + " / " + easterData.eggsNeeded;
		
		description.text = Models.i18n.Get("easterEvent.description", 
			"eggs", (Models.i18n.Get("easterEvent.token.number.pl", "num", easterData.eggsNeeded)).Color(VikColor.BLUE));

		// Example: 10 eggs of 10 needed enables the button; 9 of 10 does not.
		claimReward.interactable = (easterData.eggs >= easterData.eggsNeeded);
	}
	

	public void OnClaimRewardClick() {
		new ClaimEasterReward(
			new ActionButton(claimReward),
			"easterEggs"
		).Run();
	}
	
}

}
