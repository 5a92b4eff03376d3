/*
 * Stages the 3D fight for a guide step. Refresh cancels pending timers, clears both stage
 * positions, shows the starting counts and spawns one unit model per side. Each model gets timed
 * animation callbacks from the shared promise timer: first an attack, then either death with a
 * damage label, or a damage label followed by idle and cheer. Every timer promise is stored so
 * that CleanUp, run on Refresh and on OnDisable, can cancel it. Counters and damage go to the 2D
 * content.
 */
using System.Collections.Generic;
using System.Linq;
using battle;
using drataVio;
using drataVio.core;
using RSG;
using scene;
using UnityEngine;
using Random = UnityEngine.Random;

namespace prefabs.battleGuide {
    public class BattleGuideContent3D : MonoBehaviour
    {
        /// <summary>
        /// Timeline in seconds: attack at 1–2, death at 4–6 (6 = 2 × 3), survivor damage at 4, idle
        /// at 7 and cheer at 8–9. Static initializers run in textual order, so each derived value
        /// reads values that are already set.
        /// </summary>
        private static float ATTACK_DELAY_MIN = 1f;
        private static float ATTACK_DELAY_MAX = 2f;
        private static float DIE_DELAY_MIN = 4f;
        private static float DIE_DELAY_MAX = ATTACK_DELAY_MAX * 3f;
        private static float IDLE_DELAY = DIE_DELAY_MAX + 1f;
        private static float CHEER_DELAY_MIN = IDLE_DELAY + 1f;
        private static float CHEER_DELAY_MAX = CHEER_DELAY_MIN + 1;


        /// <summary>
        ///     Prefab of all unit's which could be used in guide
        ///     NOTICE that Object-names should match with Server data
        /// </summary>
        [SerializeField] private BattleGuideUnit[] unitPrefabs;

        /// <summary>
        ///     Content / HUD about this 3D details
        /// </summary>
        [SerializeField] private BattleGuideContent2D hud;

        /// <summary>
        ///     Keeping all promises in reference to cancel all if needed
        /// </summary>
        private readonly List<IPromise> _promises = new List<IPromise>();

        /// <summary>
        ///     Unit as model just to keep data
        /// </summary>
        private BattleGuideScenario.Unit _unit, _enemy;

        private void OnDisable() {
            CleanUp();
        }


        /// <summary>
        ///     Refresh whole 3D Grid and Gameplay with given data.
        ///     Remove all existing Units and existing Actions
        /// </summary>
        public void Refresh(BattleGuideScenario.Chapter.Step step) {
            // GetUnit and GetEnemy throw on a screen-only step, so Refresh only works for 3D
            // steps. Both return copies, so the num reductions below leave the scenario data
            // untouched.
            _unit = step.GetUnit();
            _enemy = step.GetEnemy();
            // Cleaning up after reading the step keeps earlier timers from firing into the new
            // staging.
            CleanUp();
            // Shows the counts before deaths are subtracted.
            hud.SetNumbers(_unit.num, _enemy.num);

            CreateUnitsWithDelayedActions(_unit, Controllers.battleGuideArea.leftPosition, BattlePartyType.OWN);
            CreateUnitsWithDelayedActions(_enemy, Controllers.battleGuideArea.rightPosition,
                BattlePartyType.OPPONENT);
        }

        /// <summary>
        /// Subtracts the side's deaths from the stored _unit or _enemy count, spawns the model and
        /// schedules its animations. The unit parameter is a separate copy, so its num keeps the
        /// original value for ToModel and for the death check.
        /// </summary>
        private void CreateUnitsWithDelayedActions(BattleGuideScenario.Unit unit, Transform position,
            BattlePartyType partyType) {
            //find prefab, wire up with unit-controller and check wether die-count == num
            var prefab = unitPrefabs.First(e => e.name.ToLower() == unit.type);
            // Value equality picks the side, because before its own decrement the copy equals
            // _unit. For trooper 1/1 against trooper 1/1, the first call reduces _unit to 0. On
            // the second call the enemy copy no longer equals _unit, so _enemy is reduced.
            if (unit.Equals(_unit)) {
                _unit.num -= _unit.die;
            }
            else {
                _enemy.num -= _enemy.die;
            }
            var newObject = Instantiate(prefab, position);
            newObject.GetComponent<UnitController>().SetData(unit.ToModel(partyType));

            var attackPromise = App.promiseTimer.WaitFor(Random.Range(ATTACK_DELAY_MIN, ATTACK_DELAY_MAX));
            attackPromise.Then(() => { newObject.UpdateAnimationState(BattleGuideUnit.State.Attacks); }).Done();
            this._promises.Add(attackPromise);

            // A side whose deaths reach its count is wiped out. An enemy trooper with 1 unit and 1
            // death dies at 4–6 s. An own trooper with 5 units and 1 death shows damage at 4 s,
            // idles at 7 s and cheers at 8–9 s.
            if (unit.die >= unit.num) {
                var diePromise = App.promiseTimer.WaitFor(Random.Range(DIE_DELAY_MIN, DIE_DELAY_MAX));
                diePromise.Then(() => {
                    // isLeft is true for the own party, whose losses are shown on the left.
                    TriggerDamage(partyType != BattlePartyType.OPPONENT);
                    newObject.UpdateAnimationState(BattleGuideUnit.State.Die);
                }).Done();
                this._promises.Add(diePromise);
            }
            else {
                var damagePromise = App.promiseTimer.WaitFor(DIE_DELAY_MIN);
                damagePromise.Then(() => { TriggerDamage(partyType != BattlePartyType.OPPONENT); }).Done();
                this._promises.Add(damagePromise);

                var idlePromise = App.promiseTimer.WaitFor(IDLE_DELAY);
                idlePromise.Then(() => { newObject.UpdateAnimationState(BattleGuideUnit.State.Idle); });
                this._promises.Add(idlePromise);

                var cheerPromise = App.promiseTimer.WaitFor(Random.Range(CHEER_DELAY_MIN, CHEER_DELAY_MAX));
                cheerPromise.Then(() => { newObject.UpdateAnimationState(BattleGuideUnit.State.Cheer); });
                this._promises.Add(cheerPromise);
            }
        }

        private void PrepareUnit(out UnitController uc, out BattleGuideUnit bgu, BattlePartyType partyType,
            BattleGuideScenario.Unit data, Transform parent) {
            BattleGuideUnit modelObject = Instantiate(unitPrefabs.First(x => x.name.ToLower() == data.type), parent);
            bgu = modelObject;
            var controller = modelObject.GetComponent<UnitController>();
            uc = controller;
            controller.SetData(data.ToModel(partyType));
        }

        /// <summary>
        /// Shows the side's death count as damage and refreshes both counters with the reduced
        /// numbers, for example 4 and 0 for trooper 5/1 against trooper 1/1.
        /// </summary>
        private void TriggerDamage(bool isLeft) {
            var damage = isLeft ? _unit.die : _enemy.die;

            hud.SetDamage(damage, isLeft);
            hud.SetNumbers(_unit.num, _enemy.num);
        }

        /// <summary>
        /// Cancels every stored promise before clearing the list, so no pending callback animates a
        /// destroyed model.
        /// </summary>
        private void CleanUp() {
            foreach (var promise in _promises) {
                App.promiseTimer.Cancel(promise);
            }

            _promises.Clear();

            ClearPosition(Controllers.battleGuideArea.leftPosition);
            ClearPosition(Controllers.battleGuideArea.rightPosition);
        }

        private void ClearPosition(Transform position) {
            // Only children carrying BattleGuideUnit are destroyed. Unity defers Destroy to the
            // end of the frame, so the loop over children is not disturbed.
            foreach (Transform child in position) {
                var controllerComponent = child.GetComponent<BattleGuideUnit>();
                if (controllerComponent) {
                    Destroy(controllerComponent.gameObject);
                }
            }
        }
    }
}
