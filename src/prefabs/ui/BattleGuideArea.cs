using UnityEngine;

namespace prefabs.ui
{
    
    /// <summary>
    ///     Keeping areas of guide with positions as transform for 3D-Battlefield
    /// </summary>
    public class BattleGuideArea : MonoBehaviour
    {
        /// <summary>
        /// Parents for spawned units; CleanUp destroys their BattleGuideUnit children.
        /// </summary>
        public Transform leftPosition;
        public Transform rightPosition;
    }
}
