/*
 * Names an ambient clip and plays it through SoundController, which finds the ambient source with
 * the same name. DEFAULT and BATTLE are shared instances.
 */
namespace scene.audio
{
    public class AmbientSound : IPlayableAudio
    {
        public static readonly AmbientSound DEFAULT = new AmbientSound("default");
        public static readonly AmbientSound BATTLE = new AmbientSound("battle");

        public readonly string name;

        public AmbientSound(string name)
        {
            this.name = name;
        }

        public void Play()
        {
            SoundController.PlayAmbient(this);
        }
    }
}
