/*
 * Plays named sound groups from animation events on either a vocal or an effects audio source. The
 * extension reads a sound-enabled flag from settings at start and keeps it updated through the
 * settings change event while the component is enabled; every event is dropped while the flag is
 * off. A matching group may then skip the play through its skip counter, pick a random clip when
 * asked, wait out an optional delay, and choose a volume from the event or from its own range.
 */
namespace animationExtensions
{
    using System;
    using System.Linq;
    using drataVio;
    using drataVio.models.types;

    using UnityEngine;

    [Serializable]
    public class AnimationSound
    {
        /// <summary>
        /// Shared by all sound groups, so volumes, clip picks and skip counts all draw from one
        /// sequence.
        /// </summary>
        public static System.Random random = new System.Random();

        public string name;
        public AudioClip[] clips;
        /// <summary>
        /// Volumes are stored in thousandths; GetVolume divides by 1000, so 250 plays at 0.25.
        /// </summary>
        [Range(0, 1000)]
        public int minVolume;
        [Range(0, 1000)]
        public int maxVolume;

        public bool useSkip;
        public int minSkip;
        public int maxSkip;

        private int _counter;
        private int _maxCounter;

        public float delay;

        public AudioClip mainClip
        {
            get
            {
                return this.clips[0];
            }
        }

        public void Play(AudioSource src, AnimationEvent e)
        {
            if (!this.CheckCounter())
            {
                return;
            }

            // A random clip is picked only when the event's int parameter is -1 and there is more
            // than one clip; this path ignores the delay.
            if (this.clips.Length > 1 && e.intParameter == -1)
            {
                this.PlayRandom(src, e);
                return;
            }

            if (this.delay > 0)
            {
                this.PlayDelayed(src, e);
                return;
            }

            src.PlayOneShot(this.mainClip, this.GetVolume(e));
        }

        private void PlayDelayed(AudioSource src, AnimationEvent e)
        {
            App.promiseTimer.WaitFor(this.delay).Then(() => { src.PlayOneShot(this.mainClip, this.GetVolume(e)); });
        }

        private void PlayRandom(AudioSource src, AnimationEvent e)
        {
            var selectedClip = random.Next(0, this.clips.Length);
            src.PlayOneShot(this.clips[selectedClip], this.GetVolume(e));
        }

        private float GetVolume(AnimationEvent e)
        {
            // A positive event float wins and is capped at 1. Otherwise a maxVolume of 0 uses the
            // fixed minVolume, while min 200 and max 600 roll 200 to 599, giving 0.2 to 0.599.
            if (e.floatParameter > 0)
            {
                return Mathf.Min(e.floatParameter, 1f);
            }

            if (this.maxVolume != 0)
            {
                return random.Next(this.minVolume, this.maxVolume) / 1000f;
            }

            return this.minVolume / 1000f;
        }

        private bool CheckCounter()
        {
            if (!this.useSkip)
            {
                return true;
            }

            // With maxCounter 2, the next two calls return false and the third resets and plays.
            // Both fields start at 0, so the very first call always plays.
            if (++this._counter <= this._maxCounter)
            {
                return false;
            }

            this._counter = 0;
            this._maxCounter = random.Next(this.minSkip, this.maxSkip);
            return true;
        }
    }

    public class AnimationSoundExtension : MonoBehaviour, IAnimationSoundPlayer
    {
        [Header("Audio Sources")]
        public AudioSource vocalAudio;

        public AudioSource sfxAudio;

        [Header("Sounds")]
        public AnimationSound[] sounds;

        protected bool _soundEnabled;

        private void Start()
        {
            this._soundEnabled = Settings.SOUND.IsEnabled();
        }

        private void OnEnable()
        {
            Settings.SOUND.Changed += this.OnSoundSettingChanged;
        }

        private void OnDisable()
        {
            Settings.SOUND.Changed -= this.OnSoundSettingChanged;
        }

        private void OnSoundSettingChanged(bool isEnabled)
        {
            this._soundEnabled = isEnabled;
        }

        private void PlaySound(AudioSource src, AnimationEvent e)
        {
            if (!this._soundEnabled)
            {
                return;
            }

            var soundToPlay = this.sounds.Where(s => s.name == e.stringParameter);
            foreach (var sound in soundToPlay)
            {
                sound.Play(src, e);
            }
        }

        public void PlayVocalSound(AnimationEvent e)
        {
            this.PlaySound(this.vocalAudio, e);
        }

        public void PlaySfxSound(AnimationEvent e)
        {
            this.PlaySound(this.sfxAudio, e);
        }
    }
}
