/*
 * Connects UTNotifications events to the game. Registration ids go into a SetDevicePush action
 * whose result is ignored, and the userData of a clicked notification chooses a screen to open.
 * Each screen change is chained on GameController.startPromise, so a click that arrives during
 * startup waits until startup resolves.
 */
using System.Collections.Generic;
using drataVio.models.profiles;
using prefabs;
using prefabs.battleReports;
using scene;
using scene.ui;
using UnityEngine;

public static class UTNotificationHelper {
	public static void Init() {
		// Each call to Init adds another pair of handlers, so calling it twice would handle every
		// event twice.
		UTNotifications.Manager.Instance.OnSendRegistrationId += (providerName, registrationId) => new drataVio.core.actions.SetDevicePush(providerName, registrationId).Run(result => { });
		UTNotifications.Manager.Instance.OnNotificationClicked += notification => HandleOpen(notification.userData);
		// Because the handlers are subscribed first, any event raised from Initialize already
		// reaches them.
		UTNotifications.Manager.Instance.Initialize(true);
	}

	private static void HandleOpen(IDictionary<string, string> userData) {
		// This indexer throws KeyNotFoundException if the notification has no "open" key. An
		// unknown value matches no case, and nothing opens.
		switch (userData["open"]) {
			case "profile":
				if (!userData.TryGetValue("userID", out string userIDString)) {
					Debug.LogError("expected userID within notification userData");
					return;
				}

				// A missing or non-numeric userID is logged as an error, and no profile opens.
				if (!int.TryParse(userIDString, out int userID)) {
					Debug.LogError("couldn't parse userID = " + userIDString);
					return;
				}

				GameController.startPromise.Then(() => UserHelpers.DisplayProfile(userID)).Done();
				break;
			case "battleReports":
				GameController.startPromise
							   .Then(() => Fullscreen.Show<BattleReportsPageController>())
							   .Done();
				break;
			case "groupWar":
				GameController.startPromise.Then(() => {
					// A user without a group gets nothing. Otherwise the map is opened first if it
					// is hidden, so that OpenGroupWarRegion runs on an active map.
					if (!drataVio.models.Models.user.hasGroup) {
						return;
					}

					if (!Controllers.map.IsActive()) {
						GameController.instance.ToggleMap();
					}

					Controllers.map.OpenGroupWarRegion();
				}).Done();
				break;
			case "outpost":
				if (!userData.TryGetValue("wareType", out string wareType)) {
					Debug.LogError("expected wareType within notification userData");
					return;
				}

				// wareType is captured and handed to the outpost page through its setup callback.
				GameController.startPromise.Then(() => Fullscreen.Show<OutpostsPageController>(p => p.SetType(wareType)))
							   .Done();
				break;
			case "payment":
				GameController.startPromise.Then(() => { UiController.overlay.ShowCoinShop(false); }).Done();
				break;
		}
	}
}
