/*
 * Spawns citizen prefabs into a town scene, using the profile's built buildings to decide where
 * they may appear and leave. Show takes the profile's building map, then Init turns the matching
 * spawn points and despawners on or off, pre-spawns citizens at shuffled points, and starts a
 * spawn chain that schedules itself again. Update advances the promise timer and adds up the
 * elapsed time that the chain compares against a random interval.
 */
using System.Collections.Generic;
using System.Linq;
using battle.visualization;
using drataVio.core;
using drataVio.models.profiles;
using RSG;
using town.environment;
using UnityEngine;

namespace town.citizens
{
    public class CitizenSystemController : MonoBehaviour
    {
        public Transform citizenContainer;
        
        public CitizenController[] citizenPrefabs;
        
        public int minSpawnTime;

        public int maxSpawnTime;

        public CitizenSpawnPoint[] buildingSpawnPoints;
        
        public CitizenSpawnPoint[] sideBuildingSpawnPoints;
        
        public CitizenSpawnPoint[] otherSpawnPoints;
        
        public CitizenDespawner[] buildingDespawners;
        
        public CitizenDespawner[] sideBuildingDespawners;
        
        public CitizenDespawner[] otherDespawners;

        public TrainingGroundFighterController tgfc;

        private readonly IPromiseTimer _promiseTimer = new PromiseTimer();
        
        private float _lastSpawnTime;

        private int _nextSpawnTime;

        /// <summary>
        /// The spawn chain's pending wait, cancelled when Init starts a new chain.
        /// </summary>
        private IPromise _spawnWait;
        
        private Dictionary<string, int> _builtBuildings = new Dictionary<string, int>();

        void Update()
        {
            _promiseTimer.Update(Time.deltaTime);
            _lastSpawnTime += Time.deltaTime;
        }
        
        public void Show(IUserProfileable profileable)
        {
            _builtBuildings = profileable.builtBuildings;
            Init();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Init()
        {
            // Swap the spawn points based on which buildings are built
            CitizenSpawnPoint[] spawnPoints = RefreshSpawnPointsAndDespawner();
            
            // Pre-spawn half of the maximum Citizens that can exist on screen
            spawnPoints.Shuffle();
            // Starting at the current child count means citizens already present count toward the
            // pre-spawn. For example, with 10 active points and 2 existing citizens, indices 2 to
            // 4 spawn three more; if half or more are already present, none spawn.
            for (int i = citizenContainer.childCount, imax = spawnPoints.Length/2; i < imax; i++) {
                SpawnCitizen(spawnPoints[i]);
            }
            
            // Cancelling the earlier wait stops a repeated Show from running two spawn chains at
            // once.
            if (_spawnWait != null)
                _promiseTimer.Cancel(_spawnWait);
            SpawnNext(spawnPoints);
        }

        private CitizenSpawnPoint[] RefreshSpawnPointsAndDespawner()
        {
            int numSideBuildings = EnvironmentController.GetNumSideBuildings(_builtBuildings);

            foreach (CitizenSpawnPoint spawnPoint in buildingSpawnPoints)
                spawnPoint.SetActive(_builtBuildings.ContainsKey(spawnPoint.name));
            // Side-building points are enabled in array order, so a count of 2 enables indices 0
            // and 1.
            for (int i = 0; i < sideBuildingSpawnPoints.Length; i++)
                sideBuildingSpawnPoints[i].SetActive(i < numSideBuildings);
            foreach (CitizenSpawnPoint spawnPoint in otherSpawnPoints)
                spawnPoint.SetActive(true);
            
            foreach (CitizenDespawner despawner in buildingDespawners)
                despawner.SetActive(_builtBuildings.ContainsKey(despawner.name));
            for (int i = 0; i < sideBuildingDespawners.Length; i++)
                sideBuildingDespawners[i].SetActive(i < numSideBuildings);
            foreach (CitizenDespawner despawner in otherDespawners)
                despawner.SetActive(true);

            // A missing key leaves trainingGroundsLevel at 0, which keeps the fighter hidden.
            _builtBuildings.TryGetValue("trainingGrounds", out int trainingGroundsLevel);
            tgfc.SetActive(trainingGroundsLevel >= 3);
            
            // Only points whose GameObject is active are kept, so spawning and the population cap
            // both follow the enabled points.
            return buildingSpawnPoints.Concat(sideBuildingSpawnPoints).Concat(otherSpawnPoints)
                .Where(v => v.gameObject.activeSelf).ToArray();
        }

        private void SpawnNext(CitizenSpawnPoint[] availableSpawnPoints)
        {
            // Unity's integer Random.Range excludes its upper bound, so the +1 makes maxSpawnTime
            // reachable. For example, 3 and 6 give 3 to 6 seconds.
            _nextSpawnTime = Random.Range(minSpawnTime, maxSpawnTime + 1);
            // The timer polls this predicate on each update, and returning true resolves the wait.
            _spawnWait = _promiseTimer.WaitUntil(a =>
            {
                if (_lastSpawnTime < _nextSpawnTime)
                    return false;
                // Citizens are capped at the number of active points. When full, no citizen spawns
                // and the elapsed time is not reset, so the next interval is checked against the
                // same running total.
                if (citizenContainer.childCount < availableSpawnPoints.Length) {
                    SpawnCitizen(availableSpawnPoints[Random.Range(0, availableSpawnPoints.Length)]);
                    _lastSpawnTime = 0;
                }
                // The next wait is scheduled from inside this one, which replaces _spawnWait and
                // keeps the chain going.
                SpawnNext(availableSpawnPoints);
                return true;
            });
        }

        private void SpawnCitizen(CitizenSpawnPoint spawnPoint)
        {
            int rand = Random.Range(0, citizenPrefabs.Length);
            CitizenController citizen = Instantiate(citizenPrefabs[rand], citizenContainer);
            citizen.Init(spawnPoint);
        }
    }
}
