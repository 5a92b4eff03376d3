/*
 * A fullscreen window that adds nothing beyond FullscreenWindow.
 */
namespace prefabs
{
    public class AccountDeleted : FullscreenWindow
    {

    }
}
