/*
 * Bit flags for HUD parts, combined with | and tested with &, where NONE is the empty set.
 */
using System;

namespace drataVio.scene.ui
{
	[Flags]
	public enum HUDParts
	{
		NONE = 0,
		RESOURCES = 1,
		WARES = 2,
		SIDEBAR = 4,
		NEXT_LIST = 8,
		STEADY = 16,
		GW_COUNTDOWN = 64,
		GW_STANDINGS = 128
	}
}
