using UnityEngine;

namespace drataVio.animations
{
    public class AnimationUpdateStateMachine : StateMachineBehaviour
    {
        //OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Runs every frame while the state is active, so the listener must be cheap; a missing
            // listener throws on each frame.
            animator.GetComponent<IAnimationUpdateListener>().OnAnimationUpdate(animator, stateInfo, layerIndex);
        }
    }
}
