/*
 * Names an exposed AudioMixer parameter that SoundController.SetChannelVolume writes. Because the
 * setter is private, only the initializers here set a name.
 */
namespace scene.audio
{
    public sealed class SoundChannel
    {
        public static readonly SoundChannel AMBIENCE = new SoundChannel() { name = "ambientVol" };
        public static readonly SoundChannel SFX = new SoundChannel() { name = "soundVol" };
        public static readonly SoundChannel MUSIC = new SoundChannel() { name = "musicVol" };

        public string name { get; private set; }   
    }
}
