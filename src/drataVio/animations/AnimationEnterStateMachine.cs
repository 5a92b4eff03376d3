/*
 * Animator state behaviour that passes each entry into its state to the IAnimationEnterListener
 * component on the animator's GameObject.
 */
using UnityEngine;

namespace drataVio.animations
{
    public class AnimationEnterStateMachine : StateMachineBehaviour
    {
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<IAnimationEnterListener>().OnAnimationEnter(animator, stateInfo, layerIndex);
        }
    }
}
