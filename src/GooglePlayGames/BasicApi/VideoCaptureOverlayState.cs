/*
 * Capture overlay states, with Unknown at -1; 0 names no member, so a zeroed value is unnamed.
 */
namespace GooglePlayGames.BasicApi
{
    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4
    }
}
