using drataVio.core;
using drataVio.models;
using scene.audio;
using UnityEngine;

namespace town.building {
	/// <summary>
	/// The money sign of a production building: shown while the building holds wares, tapped to
	/// move them into the town's store.
	/// </summary>
	public class BuildingWaresHandler : AResourceSignHandler {
		/// <summary>
		/// Reads the resource from the constants itself, since BuildingController registers it
		/// before this handler's Awake has run.
		/// </summary>
		public void AdjustSign() {
			string resource = Models.con.buildings[name].resource;
			Clickable = Models.town.buildings[name].wares > 0;
			sign.SetActive(Clickable);
			Adjust(Models.town.wares[resource], Models.town.maxWares[resource]);
		}

		/// <summary>
		/// A full store shows the warning and moves nothing; otherwise the gain flies to the HUD.
		/// </summary>
		public void TransferWares(Vector2 pos) {
			if (Models.town.IsStorageFull(_resource)) {
				Town.ShowStorageFull(_resource);
				return;
			}

			int old = Models.town.wares[_resource];
			_resourceExplosion.Play();
			new drataVio.core.actions.TransferWares(name).Run(delegate (DefaultResult _) {
				Sound.TRANSFER_WARES.Play();
				prefabs.ui.hud.HudTransferWaresAni.Animate(_resource, Models.town.wares[_resource] - old, pos);
			});
		}

		public void Hide() {
			sign.SetActive(false);
		}
	}
}
