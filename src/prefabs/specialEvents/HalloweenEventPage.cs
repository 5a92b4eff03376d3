/*
 * Halloween event page with three independent counters (bats, pumpkins and spiders), each with a
 * progress text and its own claim button. It re-renders from Models.user.halloweenEvent on each
 * User.Changed while enabled. Each claim button runs ClaimHalloweenReward with its own reward key.
 * Avatar item indicators show which event items the user already owns.
 */
using drataVio.core.actions;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using Extensions = drataVio.core.Extensions;
using models;

namespace prefabs.specialEvents {

public class HalloweenEventPage : Page {

	public Text description;
	
	public Text batsProgress;

	public Button batClaimReward;
	
	public Text pumpkinsProgress;

	public Button pumpkinClaimReward;
	
	public Text spidersProgress;

	public Button spiderClaimReward;

	/// <summary>
	/// Each indicator's GameObject name is read as an avatar item ID.
	/// </summary>
	public Image[] avatarItemEarnedIndicators;
	

	public override string GetTitle() {
		return Models.i18n.Get("HalloweenEvent.pageTitle");
	}


	void OnEnable() {
		User.Changed += OnUserChanged;
	}

	void OnDisable() {
		User.Changed -= OnUserChanged;
	}
	
	void OnUserChanged() {
		Init(Models.user.halloweenEvent);
	}
	

	void Init(User.HalloweenEvent halloweenData) {
		// With no event data, the page keeps whatever it showed before.
		if (halloweenData == null) {
			return;
		}
		
		// Fills three named placeholders in the description, each with its needed count in green.
		description.text = Models.i18n.Get("HalloweenEvent.description", 
			"bats", (Models.i18n.Get("HalloweenEvent.bats.number.pl", "num", halloweenData.batsNeeded)).Color(VikColor.GREEN),
			"pumpkins", (Models.i18n.Get("HalloweenEvent.pumpkins.number.pl", "num", halloweenData.pumpkinsNeeded)).Color(VikColor.GREEN),
			"spiders", (Models.i18n.Get("HalloweenEvent.spiders.number.pl", "num", halloweenData.spidersNeeded)).Color(VikColor.GREEN));

		var text = halloweenData.bats.ToString("N0") + " / " + halloweenData.batsNeeded.ToString("N0");
		// Green once the target is reached, as the claim button below enables: 10 / 10 is green.
		batsProgress.text = text.Bold().Color(halloweenData.bats >= halloweenData.batsNeeded ? VikColor.GREEN : VikColor.WHITE);
		batClaimReward.interactable = (halloweenData.bats >= halloweenData.batsNeeded);
		
		text = halloweenData.pumpkins.ToString("N0") + " / " + halloweenData.pumpkinsNeeded.ToString("N0");
		// Same rule as the bats: the text turns green and the button enables once the count
		// reaches its target.
		pumpkinsProgress.text = text.Bold().Color(halloweenData.pumpkins >= halloweenData.pumpkinsNeeded ? VikColor.GREEN : VikColor.WHITE);
		pumpkinClaimReward.interactable = (halloweenData.pumpkins >= halloweenData.pumpkinsNeeded);

		text = halloweenData.spiders.ToString("N0") + " / " + halloweenData.spidersNeeded.ToString("N0");
		spidersProgress.text = text.Bold().Color(halloweenData.spiders >= halloweenData.spidersNeeded ? VikColor.GREEN : VikColor.WHITE);
		spiderClaimReward.interactable = (halloweenData.spiders >= halloweenData.spidersNeeded);

		// Indicators whose name parses as an integer show only when the user owns that avatar
		// item. Those with non-numeric names are left untouched.
		foreach (var indicator in avatarItemEarnedIndicators) {
			int avatarItemID;
			if (int.TryParse(indicator.name, out avatarItemID)) {
				indicator.gameObject.SetActive(Models.user.avatarItems.ContainsKey(avatarItemID));
			}
		}
		
	}


	/// <summary>
	/// Each claim passes a distinct reward key and disables via its own button.
	/// </summary>
	public void OnClaimBatRewardClick() {
		new ClaimHalloweenReward(
			new ActionButton(batClaimReward),
			"halloweenBat"
		).Run();
	}

	public void OnClaimPumpkinRewardClick() {
		new ClaimHalloweenReward(
			new ActionButton(pumpkinClaimReward),
			"halloweenPumpkin"
		).Run();
	}

	public void OnClaimSpiderRewardClick() {
		new ClaimHalloweenReward(
			new ActionButton(spiderClaimReward),
			"halloweenSpider"
		).Run();
	}
	
}

}
