/*
 * Shows the owner of the current town each time the object is enabled. It shows the logo and name,
 * plus the group name and localized rank when the owner has a group. With no owner, the logo is
 * hidden and the group line shows the "exitTown" text. Data is read only in OnEnable, so changes
 * made while it is visible do not appear.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;
using scene;
using UnityEngine;
using UnityEngine.UI;
using GroupHelpers = drataVio.models.profiles.GroupHelpers;

namespace prefabs {

public class TownOwner : MonoBehaviour {
	
	public Logo logo;

	public Text username;

	public Text groupName;
	
	public Text groupRank;
	
	
	void OnEnable() {
		var profile = Controllers.town.GetOwner();
		
		if (profile != null) {
			SetData(profile);
		} else {
			SetEmpty();
		}
	}

	private void SetData(IUserProfileable profile) {
		logo.SetActive(true);
		logo.SetData(profile, false);
		
		username.text = profile.name;
		
		groupName.text = profile.group == null ? "" : GroupHelpers.GroupText(profile.group);
		// The rank value is appended to the "group.rank." key prefix to look up its localized
		// name.
		groupRank.text = profile.group == null ? "" : Models.i18n.Get("group.rank." + profile.groupRank);
	}

	private void SetEmpty() {
		logo.SetActive(false);
		
		username.text = "";
		groupName.text = Models.i18n.Get("exitTown");
		groupRank.text = "";
	}
	
}

}
