/*
 * Resource sign for a building linked to a map transport. AdjustSign runs on Map changes: it shows
 * the sign only while the transport is unloading and tints it by storage fullness. Clicking
 * unloads through a server action, then animates the gained amount and reports any load that did
 * not fit.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;

using scene.audio;

using UnityEngine;

namespace town.building {
	public class BuildingTransportHandler : AResourceSignHandler {

		public void AdjustSign() {
			Map.Transport transport;
			// The transport key comes from mapping the building name. A missing transport hides
			// the sign.
			Models.map.transports.TryGetValue(Constants.Outpost.SHOP_TO_WARETYPE[name], out transport);

			if (transport == null) {
				Hide();
				return;
			}

			string resource = transport.wareType;

			Clickable = transport.IsUnloading();
			sign.SetActive(Clickable);

			sign.transform.localScale = Vector3.one;
			// The tint reflects storage of the transport's ware type.
			Adjust(Models.town.wares[resource], Models.town.maxWares[resource]);
		}

		public void UnloadTransport(Vector2 pos) {
			// A full store only shows the message; no unload is attempted.
			if (Models.town.IsStorageFull(_resource)) {
				Town.ShowStorageFull(_resource);
				return;
			}

			// Stock before the action, so the callback can compute the amount gained. Going from
			// 40 to 55 animates 15.
			int old = Models.town.wares[_resource];
			int load = Models.map.transports[_resource].amount;

			_resourceExplosion.Play();

			new drataVio.core.actions.UnloadTransport(_resource).Run(delegate (DefaultResult _) {
				Sound.TRANSFER_WARES.Play();
				prefabs.ui.hud.HudTransferWaresAni.Animate(
					_resource, Models.town.wares[_resource] - old, pos);

				// Load still left after the unload means storage took only part of it. The message
				// gets the amount moved and the original load.
				if (Models.map.transports[_resource].amount > 0) {
					prefabs.OutpostSectionTransport.ShowStorageFullMessage(
						Models.town.wares[_resource] - old,
						load,
						_resource);
				}
			});
		}

		public void Hide() {
			sign.SetActive(false);
		}
	}
}
