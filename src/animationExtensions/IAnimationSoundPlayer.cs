/*
 * Contract for playing vocal and effect sounds, each driven by a Unity AnimationEvent argument.
 */
using UnityEngine;

namespace animationExtensions
{
	public interface IAnimationSoundPlayer
	{
		void PlayVocalSound(AnimationEvent e);

		void PlaySfxSound(AnimationEvent e);
	}
}
