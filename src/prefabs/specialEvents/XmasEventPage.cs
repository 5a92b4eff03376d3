/*
 * Christmas event progress page, re-rendered from Models.user.xmasEvent on each User.Changed while
 * enabled. Init sets the slider range to the stars needed and shows "stars / needed". It writes a
 * description with the needed count in blue and enables claim once the target is reached. Claiming
 * runs ClaimXmasReward with the "xmasStars" key, tied to the button.
 */
using drataVio.core.actions;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using Extensions = drataVio.core.Extensions;
using models;

namespace prefabs.specialEvents {

public class XmasEventPage : Page {

	public Text description;

	public Slider progress;

	public Text progressText;

	public Button claimReward;
	

	public override string GetTitle() {
		return Models.i18n.Get("xmasEvent.pageTitle");
	}


	void OnEnable() {
		User.Changed += OnUserChanged;
	}

	void OnDisable() {
		User.Changed -= OnUserChanged;
	}
	
	void OnUserChanged() {
		Init(Models.user.xmasEvent);
	}
	

	public void Init(User.XmasEvent xmasData) {
		// With no event data, the page keeps whatever it showed before.
		if (xmasData == null) {
			return;
		}
		
		progress.maxValue = xmasData.starsNeeded;
		progress.value = xmasData.stars;

		progressText.text = xmasData.stars + " / " + xmasData.starsNeeded;
		
		description.text = Models.i18n.Get("xmasEvent.description", 
			"stars", (Models.i18n.Get("xmasEvent.stars.number.pl", "num", xmasData.starsNeeded)).Color(VikColor.BLUE));

		// Example: 5 stars of 5 needed enables the button; 4 of 5 does not.
		claimReward.interactable = (xmasData.stars >= xmasData.starsNeeded);
	}
	

	public void OnClaimRewardClick() {
		new ClaimXmasReward(
			new ActionButton(claimReward),
			"xmasStars"
		).Run();
	}
	
}

}
