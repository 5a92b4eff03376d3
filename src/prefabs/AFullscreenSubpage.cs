/*
 * Base for fullscreen subpages: each one supplies a title, and SetState shows or hides its
 * GameObject.
 */
using UnityEngine;

namespace prefabs
{
    public abstract class AFullscreenSubpage : MonoBehaviour
    {
        public abstract string GetTitle();

        public void SetState(bool enable)
        {
            gameObject.SetActive(enable);
        }
    }
}
