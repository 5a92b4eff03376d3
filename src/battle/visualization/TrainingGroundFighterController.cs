/*
 * Runs a repeating training-ground scene. After a delay it spawns a left fighter and walks it in,
 * then a right one, lets both fight for _fightTime, walks them out in turn and starts again.
 * Update owns the promise timer, ticks it every frame and starts a new loop whenever none is
 * running. Fighters wait on promiseTimer from here. Disabling the object destroys the fighters,
 * cancels the pending chain and drops the timer for Update to rebuild.
 */
using System.Linq;
using RSG;
using UnityEngine;

namespace battle.visualization
{
    public class TrainingGroundFighterController : MonoBehaviour
    {
        [SerializeField] private TrainingGroundFighter[] _fighterPrefabs;
        [SerializeField] private Transform _fighterContainer;
        [SerializeField] private Transform _spawnPoint;
        [SerializeField] private Transform[] _waypointsLeft;
        [SerializeField] private Transform[] _waypointsRight;
        [SerializeField] private float _delayTime = 10f;
        [SerializeField] private float _fightTime = 30f;
        
        public IPromiseTimer promiseTimer;
        
        private TrainingGroundFighter _fighterLeft;
        private TrainingGroundFighter _fighterRight;
        private bool _isRunning;
        private IPromise _pending;
        
        private void Update()
        {
            if (promiseTimer == null)
            {
                promiseTimer = new PromiseTimer();
            }

            promiseTimer.Update(Time.deltaTime);

            if (_isRunning)
            {
                return;
            }
            
            // StartLoop sets _isRunning, and the end of the chain or the Catch clears it, so only
            // one loop runs at a time and a failed loop restarts on the next frame.
            _pending = StartLoop();
        }

        private void OnDisable()
        {
            CleanUp();
        }

        private void CleanUp()
        {
            var fighters = _fighterContainer.transform.GetComponentsInChildren<TrainingGroundFighter>();
            foreach (var fighter in fighters)
            {
                Destroy(fighter.gameObject);
            }

            _isRunning = false;
            
            if (promiseTimer == null || _pending == null)
            {
                return;
            }
            
            promiseTimer.Cancel(_pending);
            // Dropping the timer also discards any other waits queued on it; the next Update
            // builds a fresh one.
            promiseTimer = null;
            _pending = null;
        }

        private IPromise StartLoop()
        {
            _isRunning = true;
            
            return promiseTimer
                .WaitFor(_delayTime)
                .Then(EntranceLeft)
                .Then(EntranceRight)
                .Then(Fight)
                .Then(Outro)
                .Then(() =>
                {
                    _isRunning = false;
                    return Promise.Resolved();
                })
                .Catch(exception =>
                {
                    Debug.Log(exception);
                    _isRunning = false;
                });
        }
        
        private IPromise EntranceLeft()
        {
            // Each fighter faces the far end of the opposite side's waypoints, where the other
            // fighter stops.
            _fighterLeft = Spawn(_waypointsLeft, _waypointsRight.Last().transform);
            return _fighterLeft.WalkToTheFight();
        }

        private IPromise EntranceRight()
        {
            _fighterRight = Spawn(_waypointsRight, _waypointsLeft.Last().transform);
            return _fighterRight.WalkToTheFight();
        }

        private IPromise Fight()
        {
            return _fighterLeft.Fight()
                .Then(_fighterRight.Fight)
                .Then(() => promiseTimer.WaitFor(_fightTime))
                .Then(_fighterLeft.StopFighting)
                .Then(_fighterRight.StopFighting)
                .Then(() => promiseTimer.WaitFor(1f));
        }

        private IPromise Outro()
        {
            return _fighterLeft.WalkBack().Then(_fighterRight.WalkBack);
        }
        
        private TrainingGroundFighter Spawn(Transform[] wayPoints, Transform lookAt)
        {
            // The integer Range excludes its maximum, so the result is always a valid prefab
            // index. The fighter is created under the spawn point, then moved into the container
            // so CleanUp can find it.
            var fighter = Instantiate(_fighterPrefabs[Random.Range(0, _fighterPrefabs.Length)], _spawnPoint);
            fighter.transform.parent = _fighterContainer;
            fighter.Init(this, wayPoints, lookAt);
            return fighter;
        }
    }
}
