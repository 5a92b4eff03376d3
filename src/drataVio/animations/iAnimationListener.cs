using UnityEngine;

namespace drataVio.animations
{
	/// <summary>
	/// The parameters match StateMachineBehaviour.OnStateEnter, so state enter events can be
	/// forwarded unchanged.
	/// </summary>
	public interface IAnimationEnterListener
	{
		/// <summary>
		/// Gets called when a state is being entered during a transition. State is entered 
		/// before transition ends. Useful if a stateInfo like name or hash should be known 
		/// before that state becomes the new current state. The target state can be overridden 
		/// at this point if required only if the transition is not in progress. 
		/// In mecanim all transitions have a duration (even if set to 0).
		/// </summary>
		/// <param name="animator"></param>
		/// <param name="stateInfo"></param>
		/// <param name="layerIndex"></param>
		void OnAnimationEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
	}

	/// <summary>
	/// The parameters match OnStateExit; IAnimatedUnit inherits this, so every animated unit must
	/// handle exits.
	/// </summary>
	public interface IAnimationExitListener
	{
		/// <summary>
		/// Gets called when exiting a state just before starting a transition. 
		/// NOTE: A side effect of this function is that you will not receive a 
		/// notification when a state exit because the state machine has ended in it.
		/// </summary>
		/// <param name="animator"></param>
		/// <param name="stateInfo"></param>
		/// <param name="layerIndex"></param>
		void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
	}

	/// <summary>
	/// The parameters match OnStateUpdate, which Unity calls every frame while in the state, so
	/// keep this work light.
	/// </summary>
	public interface IAnimationUpdateListener
	{
		/// <summary>
		/// Gets called right after Animator.OnAnimatorMove(). Placeholder for processing 
		/// state behaviours during the update function e.g. sync timers or update the gui. 
		/// Will not be called for transitions. As an example you could use this function 
		/// to shake the camera slightly after a certain amount of time in the current state.
		/// </summary>
		/// <param name="animator"></param>
		/// <param name="stateInfo"></param>
		/// <param name="layerIndex"></param>
		void OnAnimationUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
	}
}
