/*
 * Animator state behaviour that passes each exit from its state to the IAnimationExitListener
 * component on the animator's GameObject.
 */
using UnityEngine;

namespace drataVio.animations
{
    public class AnimationExitStateMachine : StateMachineBehaviour
    {
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<IAnimationExitListener>().OnAnimationExit(animator, stateInfo, layerIndex);
        }
    }
}
