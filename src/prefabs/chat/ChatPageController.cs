namespace prefabs.chat
{
    /// <summary>
    /// Full-screen chat; the Switcher keeps the world live behind it.
    /// </summary>
    public class ChatPageController : FullscreenWindow
    {
    }
}
