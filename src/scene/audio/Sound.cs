/*
 * Names a one-shot sound effect and plays it through SoundController.PlaySound.
 */
namespace scene.audio
{
    public class Sound : IPlayableAudio
    {
        /// <summary>
        /// Each name must equal the object name of one AudioSource in SoundController.soundSources.
        /// An unknown name makes the dictionary lookup in DoPlaySound throw KeyNotFoundException.
        /// </summary>
        public static readonly Sound BUTTON = new Sound("buttonClick");
        public static readonly Sound WINDOW_OPEN = new Sound("windowOpen");
        public static readonly Sound WINDOW_CLOSE = new Sound("windowClose");
        public static readonly Sound TRANSFER_WARES = new Sound("transferWares");
        public static readonly Sound COINS_SPENT = new Sound("coinsSpent");
        public static readonly Sound NEW_MESSAGE = new Sound("newMessage");
        public static readonly Sound FEEDBACK = new Sound("feedback");
        public static readonly Sound VICTORY = new Sound("victory");
        public static readonly Sound DEFEAT = new Sound("defeat");
        public static readonly Sound EXPLOSION = new Sound("explosion");
        
        public readonly string name;

        public Sound(string name)
        {
            this.name = name;
        }

        public void Play()
        {
            SoundController.PlaySound(this);
        }
    }
}
