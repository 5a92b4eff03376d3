/*
 * Plays sound effects, ambience and music by name through one static instance and sets mixer
 * volumes from the settings. Awake stores the instance, builds name-to-source maps from the three
 * arrays, takes the first ambient and music sources as current, subscribes to User and setting
 * changes, and applies each setting at once. The static Play methods return quietly before Awake
 * or when their setting is off. Ambience and music stop the current source before starting the new
 * one, so only one of each plays. User changes play the coin and message sounds by comparing
 * against the last values seen.
 */
using UnityEngine;
using drataVio.models.types;
using System.Collections.Generic;
using prefabs.settings;
using UnityEngine.Audio;
using drataVio.models;

namespace scene.audio
{
    // Controls the initialization and execution of sound effects, background noises (ambience), and background sound tracks (music)
    public class SoundController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. PlaySound, PlayAmbient, PlayMusic and Move return early while it is null.
        /// </summary>
        private static SoundController _instance;

        public AudioSource soundSource;
        public AudioSource ambientSource;
        public AudioSource musicSource;

        public AudioMixer master;

        public AudioSource[] soundSources;
        public AudioSource[] ambientSources;
        public AudioSource[] musicSources;

        /// <summary>
        /// -1 means no value has been seen yet, so the first user change only records values and
        /// plays nothing.
        /// </summary>
        private int _prevCoin = -1;
        private int _prevUserUnreadMessages = -1;

        private Dictionary<string, AudioSource> _soundByName;
        private Dictionary<string, AudioSource> _ambientByName;
        private Dictionary<string, AudioSource> _musicByName;
        
        private AudioSource _currentAmbient;
        private AudioSource _currentMusic;

        private void Awake()
        {
            _instance = this;

            // Keeps this object alive across scene loads, so the instance and its event
            // subscriptions stay in place.
            DontDestroyOnLoad(this);

            TranslateAudioSources(soundSources, ref _soundByName);
            TranslateAudioSources(ambientSources, ref _ambientByName);
            TranslateAudioSources(musicSources, ref _musicByName);

            // Index 0 needs both arrays to be non-empty. These defaults give the first
            // DoPlayAmbient or DoPlayMusic a source to stop.
            _currentAmbient = ambientSources[0];
            _currentMusic = musicSources[0];

            ChangeEventSource<User>.Changed += OnUserChanged;
            
            // The maps and current sources are already set above because the handlers called next
            // use them. Each handler is run once right away so volumes and default playback match
            // the saved settings at start.
            Settings.SOUND.Changed += OnSoundSettingChanged;
            OnSoundSettingChanged(Settings.SOUND.IsEnabled());

            Settings.AMBIENCE.Changed += OnAmbienceSettingChanged;
            OnAmbienceSettingChanged(Settings.AMBIENCE.IsEnabled());
            
            Settings.MUSIC.Changed += OnMusicSettingChanged;
            OnMusicSettingChanged(Settings.MUSIC.IsEnabled());
        }

        private static void TranslateAudioSources(AudioSource[] origin, ref Dictionary<string, AudioSource> target)
        {
            // The dictionary is assigned through ref so the caller's field receives it. Add throws
            // on duplicate keys, so the source names in each array must be unique.
            target = new Dictionary<string, AudioSource>(origin.Length);

            foreach (var source in origin)
            {
                target.Add(source.name, source);
            }
        }

        /// <summary>
        /// Maps a linear 0..1 slider value onto -80..0 dB along a log curve. For example, 0 gives
        /// -80, 1 gives ln(90)/ln(90)*80-80 = 0, and 0.5 gives ln(45.5)/ln(90)*80-80, about -12.1
        /// dB.
        /// </summary>
        private static float LogarithmicDbTransform(float volume)
        {
            // Adjust logarithmic slider to Db value
            if (volume <= 0f)
                return -80f;
           
            volume = Mathf.Log(89f * volume + 1f) / Mathf.Log(90f) * 80f;

            return volume - 80f;
        }

        public static void SetChannelVolume(SoundChannel channel, int volume)
        {
            // The integer volume is divided by 10, so a 0..10 scale becomes 0..1. For example, 5
            // gives about -12.1 dB and 10 gives 0 dB.
            _instance.master.SetFloat(channel.name, LogarithmicDbTransform(volume / 10f));
        }

        public static void PlaySound(Sound sound)
        {
            if (_instance == null || !Settings.SOUND.IsEnabled())
            {
                return;
            }

            _instance.DoPlaySound(sound);
        }

        private void DoPlaySound(Sound sound)
        {
            // The dictionary indexer throws if no source in soundSources has this name.
            _soundByName[sound.name].Play();
        }

        public static void PlayAmbient(AmbientSound ambient)
        {
            if (_instance == null || !Settings.AMBIENCE.IsEnabled())
            {
                return;
            }

            _instance.DoPlayAmbient(ambient);
        }

        private void DoPlayAmbient(AmbientSound ambient)
        {
            // Stopping first means only one ambient source plays. Asking for the current one again
            // restarts it.
            _currentAmbient.Stop();
            
            _currentAmbient = _ambientByName[ambient.name];
            _currentAmbient.Play();
        }

        public static void PlayMusic(MusicTrack track)
        {
            if (_instance == null || !Settings.MUSIC.IsEnabled())
            {
                return;
            }

            _instance.DoPlayMusic(track);
        }

        public static void StopMusic()
        {
            // Stops whichever source was started last without changing it, so the next PlayMusic
            // still stops this source before switching.
            _instance._currentMusic.Stop();
        }
        
        public static void MuteAllAudio()
        {
            // Pauses all audio through the global AudioListener.pause flag instead of changing
            // mixer volumes. UnMuteAllAudio resumes playback from where it stopped.
            AudioListener.pause = true;
        }

        public static void UnMuteAllAudio()
        {
            AudioListener.pause = false;
        }

        private void DoPlayMusic(MusicTrack track)
        {
            _currentMusic.Stop();

            _currentMusic = _instance._musicByName[track.name];
            _currentMusic.Play();
        }

        public void OnUserChanged()
        {
            // Only a drop in coins plays the sound. For example, 100 then 80 plays it, and 80 then
            // 120 does not.
            if (_prevCoin != -1 && Models.user.coin < _prevCoin)
            {
                Sound.COINS_SPENT.Play();
            }
            _prevCoin = Models.user.coin;

            // Only a rise in the unread count plays the sound, so reading messages stays silent.
            if (_prevUserUnreadMessages != -1 && Models.user.numUnreadMessages > _prevUserUnreadMessages)
            {
                Sound.NEW_MESSAGE.Play();
            }
            _prevUserUnreadMessages = Models.user.numUnreadMessages;
        }

        public void OnSoundSettingChanged(bool isEnabled)
        {
            // Stop any current sounds
            if (!isEnabled) foreach (var s in soundSources) s.Stop();

            // The volume is written whether the setting is on or off. While it is off, PlaySound
            // refuses new effects anyway.
            SoundController.SetChannelVolume(SoundChannel.SFX, SoundSetting.GetVolume());
        }

        public void OnAmbienceSettingChanged(bool isEnabled)
        {
            if (isEnabled)
            {
                // Goes through PlayAmbient, which stops the current ambient source and starts the
                // default.
                AmbientSound.DEFAULT.Play();   
            }
            else
            {
                // Stop any current ambient sounds
                _currentAmbient.Stop();
                // The standalone ambientSource is stopped apart from the mapped current source.
                ambientSource.Stop();
            }

            SoundController.SetChannelVolume(SoundChannel.AMBIENCE, AmbienceSetting.GetVolume());
        }

        public void OnMusicSettingChanged(bool isEnabled)
        {
            if (isEnabled)
            {
                MusicTrack.DEFAULT.Play();   
            }
            else
            {
                // Stop any current music
                _currentMusic.Stop();
            }

            SoundController.SetChannelVolume(SoundChannel.MUSIC, MusicSetting.GetVolume());
        }

        /// <summary>
        /// Does nothing before Awake has set the instance.
        /// </summary>
        public static void Move(Vector3 worldPosition)
        {
            if (_instance != null)
            {
                _instance.transform.position = worldPosition;
            }
        }
    }
}
