/*
 * Drives per-unit attack animation details. It picks a weighted attack variation and writes it
 * into the animator's integer parameter. As a state enter and exit listener, it starts the effect
 * player's continuous groups when the attack state begins and stops them when it ends.
 */
namespace battle
{
    using System;
    using System.Linq;

    using animationExtensions;

    using drataVio.animations;

    using UnityEngine;

    public class UnitAnimationExtender : MonoBehaviour, IAnimationEnterListener, IAnimationExitListener
    {
        public Animator anim;
        public AnimationEffectExtension effectsPlayer;

        public GameObject shadowBlob;

        public int[] attackVariations;

        /// <summary>
        /// Seed replaces this generator, so units given the same seed pick the same variation
        /// sequence.
        /// </summary>
        private System.Random _random = new System.Random();

        public static readonly int ANIMATOR_ATTACK_VARIATION = Animator.StringToHash("attackVariation");

        public void Seed(int seed)
        {
            this._random = new System.Random(seed);
        }

        public void NextAttackVariation()
        {
            // With zero or one weight there is nothing to choose, and the animator parameter is
            // left as it is.
            if (this.attackVariations.Length <= 1)
            {
                return;
            }

            var sum = this.attackVariations.Sum();
            // Weighted pick: weights 3,1 sum to 4, the roll is 0 to 3, and index 1 is chosen only
            // on a roll of 3, so this split is 3 to 1.
            var randomActionPoint = this._random.Next(0, sum);

            var index = 0;
            var alternativeSum = 0;
            // The loop stops after adding the weight that pushes the running sum past the roll, so
            // index ends one past the chosen entry and index - 1 is sent; with weights 3,1 and a
            // roll of 2, index ends at 1 and 0 is sent.
            while (index < this.attackVariations.Length && alternativeSum <= randomActionPoint)
            {
                alternativeSum += this.attackVariations[index++];
            }

            if (this.anim)
            {
                this.anim.SetInteger(ANIMATOR_ATTACK_VARIATION, index - 1);
            }
        }

        public void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (!stateInfo.IsName("attack"))
            {
                return;
            }

            var effectsToStop = this.effectsPlayer.effects.Where(e => e.isContinuous);
            foreach (var animationEffect in effectsToStop)
            {
                animationEffect.Stop();
            }
        }

        public void OnAnimationEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (!stateInfo.IsName("attack"))
            {
                return;
            }

            var effectsToPlay = this.effectsPlayer.effects.Where(e => e.isContinuous);
            foreach (var animationEffect in effectsToPlay)
            {
                animationEffect.Play();
            }
        }
    }
}
