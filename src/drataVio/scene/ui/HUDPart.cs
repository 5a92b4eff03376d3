/*
 * Bit flags naming HUD panels, combined with | and tested with Has.
 */
using System;

namespace drataVio.scene.ui {
	// Must update MainHUD to reflect changes here
	[Flags]
	public enum HUDPart {
		/// <summary>
		/// RESOURCES also carries the SIDEBAR bit, and Has is true when any bit of f is set, so
		/// each of these two flags matches the other.
		/// </summary>
		RESOURCES = 1 << 0 | SIDEBAR,
		WARES	  = 1 << 1,
		SIDEBAR   = 1 << 2,
		NEXT_LIST = 1 << 3,
		STEADY	  = 1 << 4,
        GW_COUNTDOWN   = 1 << 5,
        GW_STANDINGS   = 1 << 6,

        LEVEL = 1 << 12
	};

	internal static class HUDPartExtensions {
		public static bool Has(this HUDPart p, HUDPart f){
			return (p & f) > 0;
		}
	}
}
