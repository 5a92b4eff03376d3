/*
 * Names a music track and plays it through SoundController, which finds the music source with the
 * same name. DEFAULT and BATTLE are shared instances.
 */
namespace scene.audio
{
    public class MusicTrack : IPlayableAudio
    {
        public static readonly MusicTrack DEFAULT = new MusicTrack("default");
        public static readonly MusicTrack BATTLE = new MusicTrack("battle");

        public readonly string name;

        public MusicTrack(string name)
        {
            this.name = name;
        }

        public void Play()
        {
            SoundController.PlayMusic(this);
        }
    }
}
