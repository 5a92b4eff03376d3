/*
 * Back button that is made interactable only when Fullscreen.IsBackAllowed returns true, checked
 * each time the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class BackButton : MonoBehaviour
    {

        public Button button;

        [System.Diagnostics.Conditional("DEBUG")]
        private void OnEnable()
        {
            button.interactable = Fullscreen.IsBackAllowed();
        }
    }
}
