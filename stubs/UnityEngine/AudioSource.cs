// Stand-in for UnityEngine's AudioSource and AudioListener: keep what is played; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Plays until stopped, or until its clip's length has passed if it has one and does not loop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        /// <summary>Every clip given to PlayOneShot, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        float playedFor;

        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = true;
            playedFor = 0f;
        }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); isPlaying = true; }
        public void PlayOneShot(AudioClip clip, float volumeScale) => PlayOneShot(clip);

        internal override void Tick()
        {
            if (!isPlaying || AudioListener.pause) return;
            playedFor += Time.deltaTime;
            if (!loop && clip != null && clip.length > 0 && playedFor >= clip.length) isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }
}
