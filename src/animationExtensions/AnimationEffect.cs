/*
 * Groups particle systems under a name so animation events can start or stop them together. The
 * extension filters its groups by name and calls Play or Stop on each match. Each group only
 * touches systems whose playing state needs to change.
 */
namespace animationExtensions
{
    using System;
    using System.Linq;

    using UnityEngine;

    [Serializable]
    public class AnimationEffect
    {
        public string name;
        /// <summary>
        /// Continuous groups are the ones the unit animation extender starts and stops around an
        /// attack state.
        /// </summary>
        public bool isContinuous;

        public ParticleSystem[] effects;

        public void Play()
        {
            foreach (var effect in this.effects)
            {
                if (!effect.isPlaying)
                {
                    effect.Play();
                }
            }
        }

        public void Stop()
        {
            foreach (var effect in this.effects)
            {
                if (effect.isPlaying)
                {
                    effect.Stop();
                    // Clearing after stopping removes particles already emitted, so the effect
                    // vanishes at once instead of fading out.
                    effect.Clear();
                }
            }
        }
    }

    public class AnimationEffectExtension : MonoBehaviour, IAnimationEffectsPlayer
    {
        public AnimationEffect[] effects;

        public void PlayEffect(string name)
        {
            var effectsToPlay = this.effects.Where(e => e.name == name);
            foreach (var animationEffect in effectsToPlay)
            {
                animationEffect.Play();
            }
        }

        public void StopEffect(string name)
        {
            var effectsToStop = this.effects.Where(e => e.name == name);
            foreach (var animationEffect in effectsToStop)
            {
                animationEffect.Stop();
            }
        }
    }
}
