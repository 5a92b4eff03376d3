/*
 * Details page for the Easter boss sector, refreshed on Map.Changed while enabled. Each refresh
 * re-reads the sector from the map model, replacing what SetData stored. With no sector it shows
 * an error and closes. With an active battle it opens battle play. Otherwise it shows the unit
 * total, percentage progress and loot money.
 */
using System.Linq;
using drataVio;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using models;

namespace prefabs.specialEvents {

public class EasterBossDetailsPage : Page {
	
	public ResourceEntity money;
	
	public Button btnStartBattle;
	
	public Text txtUnitNum;
	
	public Slider progress;
	
	public Text progressText;

	private Map.BossSector _sector;

	public void SetData(Map.BossSector sector) {
		_sector = sector;
	}
	
	void OnEnable() {
		Map.Changed += OnMapChanged;
	}

	void OnDisable() {
		Map.Changed -= OnMapChanged;
	}
	
	public void OnMapChanged() {
		_sector = Models.map.GetEasterBossSector();

		if (_sector == null) {
			Dialog.Ok(Models.i18n.Get("error"), Models.i18n.Get("easterMap.alreadyLiberated"));
			Close();
			return;
		}

		// Jumps to the running battle and leaves the page's fields as they were.
		if (_sector.IsBattleActive()) {
			Controllers.battle.ShowBattlePlay(_sector.GetActiveBattle().battleID);
			return;
		}
		
		// Total of all unit counts in the sector, shown with group separators.
		txtUnitNum.text = _sector.units.Values.Sum().ToString("N0");
		
		progress.value = _sector.state;
		progressText.text = _sector.state + "%";
		
		Ware loot = _sector.GetSectorLoot();
		money.SetValue(loot.money);
	}
	
	public void OnStartBattleClick() {
		Sound.BUTTON.Play();
	}
	
	public override string GetTitle() {
		return Models.i18n.Get("easterEvent.bossSector.title");
	}
	
}

}
