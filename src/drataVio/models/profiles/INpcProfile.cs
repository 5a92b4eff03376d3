/*
 * Read-only NPC profile data: a faction, a region number and a Unity shield sprite.
 */
using UnityEngine;

namespace drataVio.models.profiles
{
	public interface INpcProfile : IProfile
	{
		string faction { get; }

		int region { get; }

		Sprite shieldSprite { get; }
	}
}
