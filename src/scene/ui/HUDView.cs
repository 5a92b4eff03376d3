/*
 * Bit flags for HUD views that combine with |, where NONE is the empty set.
 */
using System;

namespace scene.ui
{
	[Flags]
	public enum HUDView
	{
		NONE = 0,
		MAIN = 1,
		PLAY = 2,
		START = 4,
		DEFENSE = 8,
		MAP = 16,
		EXIT_TOWN = 32,
		INTRO = 64
	}
}
