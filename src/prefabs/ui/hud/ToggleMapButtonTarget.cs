/*
 * Target of the map toggle button, either MAP or TOWN.
 */
namespace prefabs.ui.hud {
	public enum ToggleMapButtonTarget {
		MAP,
		TOWN,
	}
}
