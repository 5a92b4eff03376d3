using drataVio.models;
using UnityEngine;

namespace prefabs.battleGuide {
    public class BattleGuideUnit : MonoBehaviour
    {
        /// <summary>
        /// Especially mapped animator for battle guide
        /// </summary>
        public Animator animator;

        /// <summary>
        /// Available states for BattlePrefab
        /// </summary>
        public enum State {
            Attacks,
            Die,
            Idle,
            Cheer
        }

        /// <summary>
        /// Hashed once so each animator call avoids hashing the string again; names must match the
        /// animator's parameters.
        /// </summary>
        private static readonly int ANIMATOR_DIE = Animator.StringToHash("die");
        private static readonly int ANIMATOR_ATTACKING = Animator.StringToHash("isAttacking");
        private static readonly int ANIMATOR_ATTACK = Animator.StringToHash("attack");
        private static readonly int ANIMATOR_CHEER = Animator.StringToHash("cheer");

        /// <summary>
        /// Parses Enum State into the right animator value and triggers right effects 
        /// </summary>
        /// <param name="state">Which animation state ?</param>
        public void UpdateAnimationState(State state) {
            switch (state) {
                // Attacking stays true until Idle clears it; the trigger starts one attack.
                case State.Attacks:
                    animator.SetBool(ANIMATOR_ATTACKING, true);
                    animator.SetTrigger(ANIMATOR_ATTACK);
                    break;
                case State.Die:
                    animator.SetTrigger(ANIMATOR_DIE);
                    break;
                case State.Idle:
                    animator.SetBool(ANIMATOR_ATTACKING, false);
                    break;
                case State.Cheer:
                    animator.SetTrigger(ANIMATOR_CHEER);
                    break;
               default:
                    throw new System.ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        /// <summary>
        /// Parses server unit type to display unit in guide.
        /// Server doesnt have as much unit assets as client, because server initializes
        /// unlockable units late, so clients shows always default unit instead
        /// </summary>
        /// <param name="unitType">Unit type of server</param>
        /// <returns>As possible from default unit types</returns>
        public static string FindTypeByOffenseAndDefense(string unitType) {
            // Folds two server types into each base guide type; anything else gives null.
            switch (unitType) {
                case "trooper":
                case "trooper2":
                    return "trooper";

                case "engineer":
                case "gunner":
                    return "engineer";

                case "support":
                case "support2":
                    return "support";

                case "assault":
                case "assault2":
                    return "assault";

                case "recon":
                case "sniper":
                    return "recon";
                
                case "specops":
                case "response":
                    return "specops";

                default:
                    return null;
            }
        }
    }
}
