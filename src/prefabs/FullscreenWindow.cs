/*
 * Base class for windows hosted by Fullscreen, giving them close and back handlers that play a
 * sound and defer to Fullscreen, plus the IsFeedback flag Fullscreen reads when the window closes.
 */
using UnityEngine;

namespace prefabs
{
    public abstract class FullscreenWindow : MonoBehaviour
    {
        public bool IsInstantiated()
        {
            // Treats a null scene name as not yet placed in a scene; Fullscreen.GetFullscreen
            // instantiates the window in that case.
            return gameObject.scene.name != null;
        }

        public void Hide()
        {
            // Fullscreen ignores this call unless this window is the current one; when it is, the
            // close also clears history.
            Fullscreen.Hide(this);
        }

        public void OnCloseClick()
        {
            scene.audio.Sound.WINDOW_CLOSE.Play();
            Hide();
        }

        public void OnBackClick()
        {
            scene.audio.Sound.WINDOW_CLOSE.Play();
            Fullscreen.Back();
        }

        public virtual bool IsFeedback()
        {
            // Overridden to true by windows whose closing should call Feedback.Next rather than
            // Feedback.Show.
            return false;
        }
    }
}
