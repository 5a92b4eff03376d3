/*
 * Shows the model that matches a port ship's current animator state and sets how fast that state
 * plays. OnEnable picks Small or Huge at random and resets the action to Waiting. Each state entry
 * calls SetAction, which activates only the models whose type and action match and moves the
 * container to the offset of the active one. The sailing speed picked on Enter is stored so Leave
 * can reuse it. Entering Despawn deactivates the ship, and exiting Wait puts the speed back to 1.
 */
using System;
using System.Linq;
using drataVio.animations;
using drataVio.core;
using RSG;
using RSG.Promises;
using UnityEngine;
using Random = UnityEngine.Random;

namespace scene
{
    public class Portship : MonoBehaviour, IAnimationEnterListener, IAnimationExitListener
    {
        public GameObject modelContainer;
        public PortshipModel[] models;

        private PortshipType _type;
        private PortshipAction _action;
        private float _sailingSpeed;

        private const float LEAVE_SPEED_BOOST = 0.2f;

        private void OnEnable()
        {
            // The integer overload of Random.Range excludes its upper bound, so it returns 0 or 1
            // and each type has an even chance.
            _type = Random.Range(0, 2) == 1 ? PortshipType.Small : PortshipType.Huge;
            _action = PortshipAction.Waiting;
        }

        private void SetAction(PortshipAction action)
        {
            _action = action;

            models.Each(x => x.SetActive(x.type == _type && x.action == _action));

            // This takes the first active model. LINQ First throws if no model matched, so models
            // needs an entry for every type and action pair the animator reaches.
            modelContainer.transform.localPosition = models.First(x => x.gameObject.activeSelf).offset;
        }

        public void OnAnimationEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (stateInfo.IsName("Enter"))
            {
                SetAction(PortshipAction.Coming);
                // Stored so Leave can sail at the same pace plus the boost. For example, 0.8 on
                // Enter gives 1.0 on Leave.
                _sailingSpeed = Random.Range(0.6f, 1.1f);
                animator.speed = _sailingSpeed;
            }

            if (stateInfo.IsName("Wait"))
            {
                SetAction(PortshipAction.Waiting);
                // The wait speed is random on each visit and is not stored. OnAnimationExit sets
                // it back to 1 when Wait ends.
                animator.speed = Random.Range(0.25f, 1.2f);
            }

            if (stateInfo.IsName("Leave"))
            {
                SetAction(PortshipAction.Leaving);
                animator.speed = _sailingSpeed + LEAVE_SPEED_BOOST;
            }

            if (stateInfo.IsName("Despawn"))
            {
                // Deactivating stops the ship. Enabling it again runs OnEnable, which picks a new
                // type.
                gameObject.SetActive(false);
            }
        }

        public void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (stateInfo.IsName("Wait"))
            {
                // Keeps the random wait speed from carrying into the next state.
                animator.speed = 1.0f;
            }         
        }
    }
}
