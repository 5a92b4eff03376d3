/*
 * Moves one decorative fighter through its life as a chain of promises on the controller's promise
 * timer. It fades in, walks forward along its waypoints, attacks, stops, walks the waypoints back,
 * fades out and then destroys itself. Init must be called first, because every step uses the
 * components and waypoints it stores. _currentWaypointIndex is shared by the walk in and the walk
 * out, so the return retraces the same path.
 */
using drataVio.core;
using RSG;
using UnityEngine;
using scene;
using UnityEngine.AI;
using Color = UnityEngine.Color;

namespace battle.visualization
{
    public class TrainingGroundFighter : MonoBehaviour
    {
        private TrainingGroundFighterController _controller;
        private FillFighterGenerator _fighter;
        private Transform[] _waypoints;
        private int _currentWaypointIndex;
        private Transform _fightLookAt;
        private Animator _animator;
        private NavMeshAgent _navMeshAgent;

        public void Init(TrainingGroundFighterController controller, Transform[] wayPoints, Transform lookAt)
        {
            _controller = controller;
            
            _waypoints = wayPoints;
            _fightLookAt = lookAt;

            _fighter = GetComponent<FillFighterGenerator>();
            _animator = _fighter.GetComponent<Animator>();
            _navMeshAgent = _fighter.GetComponent<NavMeshAgent>();
            _fighter.transform.LookAt(_fightLookAt);
            _fighter.Generate(FillFighterGenerator.CharacterType.Viking);
        }
        
        public IPromise WalkToTheFight()
        {
            return FadeIn().Then(WalkIn);
        }
        
        public IPromise Fight()
        {
            // Faces the opponent again before attacking, since walking may have turned it.
            _fighter.transform.LookAt(_fightLookAt);
            _animator.SetBool("isAttacking", true);
            _animator.SetTrigger("attack");
            return Promise.Resolved();
        }

        public IPromise WalkBack()
        {
            return WalkOut().Then(FadeOut);
        }
        
        /// <summary>
        /// Alpha rises by each tick's deltaTime, so the fade takes about one second of timer time;
        /// the final pass sets alpha to exactly 1.
        /// </summary>
        private IPromise FadeIn()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            var transparency = 0.0f;
            return _controller.promiseTimer.WaitUntil(timeData =>
            {
                transparency += timeData.deltaTime;
                foreach (var smr in smrs)
                {
                    // Reading material gives each renderer its own material instance, so only this
                    // fighter fades.
                    smr.material.color = new Color(1, 1, 1, transparency);
                }
                
                if (transparency < 1)
                {
                    return false;
                }
                
                foreach (var smr in smrs)
                {
                    smr.material.color = new Color(1, 1, 1, 1); // just in case there's some rounding issues
                }
                return true;
            });
        }
        
        /// <summary>
        /// Recurses once per waypoint. With three waypoints the index goes from 0 to 1 to 2, and
        /// then the guard sets speed to 0 and resolves. Index 0 is never a destination, and an
        /// empty array resolves at once.
        /// </summary>
        private IPromise WalkIn()
        {
            if (_currentWaypointIndex >= _waypoints.Length - 1)
            {
                _animator.SetFloat("speed", 0f);
                return Promise.Resolved();
            }

            _currentWaypointIndex++;
            _navMeshAgent.SetDestination(_waypoints[_currentWaypointIndex].position);
            // Speed is raised only once the agent has a path. Arrival is judged by
            // remainingDistance falling to stoppingDistance.
            return _controller.promiseTimer
                .WaitUntil(a => _navMeshAgent.hasPath)
                .Then(() =>
                {
                    // Each leg gets a fresh speed between 0.8 and 1, so fighters don't move in
                    // step.
                    _animator.SetFloat("speed", Random.Range(0.8f, 1f));
                })
                .Then(_controller.promiseTimer.WaitUntilFunc(_ => _navMeshAgent.remainingDistance <= _navMeshAgent.stoppingDistance))
                .Then(WalkIn);
        }

        private IPromise WalkOut()
        {
            // After WalkIn the index sits on the last waypoint, so this walks back from Length - 2
            // down to 0. At -1 it resolves on the timer's next update; speed is not set back to 0.
            _currentWaypointIndex--;
            if (_currentWaypointIndex < 0)
            {
                return _controller.promiseTimer.WaitUntil(_ => true);
            }
            
            _navMeshAgent.SetDestination(_waypoints[_currentWaypointIndex].position);
            return _controller.promiseTimer
                .WaitUntil(a => _navMeshAgent.hasPath)
                .Then(() =>
                {
                    _animator.SetFloat("speed", Random.Range(0.8f, 1f));
                })
                .Then(_controller.promiseTimer.WaitUntilFunc(_ => _navMeshAgent.remainingDistance <= _navMeshAgent.stoppingDistance))
                .Then(WalkOut);
        }
        
        /// <summary>
        /// Mirrors FadeIn, then destroys the whole fighter once alpha reaches 0, so it no longer
        /// exists after WalkBack resolves.
        /// </summary>
        private IPromise FadeOut()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            var transparency = 1.0f;
            return _controller.promiseTimer.WaitUntil(timeData =>
            {
                transparency -= timeData.deltaTime;
                foreach (var smr in smrs)
                {
                    smr.material.color = new Color(1, 1, 1, transparency);
                }

                if (transparency > 0)
                {
                    return false;
                }
                
                Destroy(gameObject);
                return true;
            });
        }

        public IPromise StopFighting()
        {
            _animator.SetBool("isAttacking", false);
            _animator.SetTrigger("stopAttacking");
            return Promise.Resolved();
        }
    }
}
