// Stand-in for UnityEngine's TouchScreenKeyboard.
namespace UnityEngine
{
    /// <summary>The on-screen keyboard of a touch device; the desktop player never opens one.</summary>
    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }

        public Status status { get; set; }
    }
}
