/*
 * Booster icon drawn at full opacity when enabled and dimmed to 40% alpha when not.
 */
using UnityEngine;

namespace prefabs
{
    public sealed class BoosterIcon : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;

        
        public void SetEnabled(bool enabled)
        {
            canvasGroup.alpha = (enabled) ? 1f : 0.4f;
        }
    }
}
