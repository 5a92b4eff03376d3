/*
 * Controls one unit's 3D figure in battle: placement, attacking, being hit, dying and sinking out
 * of view. Shoot positions attacker and target, triggers the attack, and returns a promise. The
 * promise settles when an animation exit callback calls EndShootAnimation, or after 5 seconds,
 * followed by a short or long pause. The attack's animation event calls HitTargetWithDamage, which
 * applies damage to the target's UnitModel. Its AmountChanged handler marks the unit dead at zero.
 * OnAnimationUpdate then starts a timed sink that finally deactivates the unit, unless
 * MaybeInterruptDying revives it first. Every wait runs on a PromiseTimer advanced in Update.
 */
using Constants = drataVio.models.Constants;
using scene;
using System;
using battle;
using battle.visualization;
using RSG;
using UnityEngine;
using UnityEngine.Events;
using drataVio.core;
using town;
using drataVio.core.actions;
using User = drataVio.models.User;
using drataVio.animations;
using drataVio.models;
using Action = System.Action;

namespace battle
{
    public class UnitController : MonoBehaviour, IAnimatedUnit, IAnimationExitListener, IAnimationUpdateListener
    {
        private const float TARGET_TIME_SCALE = 0.2f;
        private const float TIMESCALE_TRANSITION_DURATION = 0.2f;

        public PositionController position { get; private set; }
        public battle.play.PlayPositionController actionPosition { get { return position as battle.play.PlayPositionController; } }
        public UnitModel model { get; private set; }
        public bool entering { get; private set; }
        public bool running { get; private set; }
        public bool dead { get; private set; }

        public Animator animator;
        public DefenderStartUi startUi;

        private UnitController _lastTarget;
        private int _lastDamage;
        /// <summary>
        /// Set by Shoot and resolved once by EndShootAnimation, which clears it first so later exit
        /// callbacks return at once.
        /// </summary>
        private Promise _pendingShootingPromise;
        private RSG.IPromise _rotationTimerPromise;
        private float _shotDuration;

        /// <summary>
        /// Advanced only from Update with scaled delta time, so every wait here pauses and scales
        /// with the game's time scale.
        /// </summary>
        private PromiseTimer _promiseTimer = new PromiseTimer();

        private void Update()
        {
            _promiseTimer.Update(Time.deltaTime);
        }

        #region init
        public void SetData(UnitModel model, PositionController position)
        {
            WarpToPosition(position);
            SetData(model);
        }

        public void SetData(UnitModel model)
        {
            this.model = model;
            // Subscribes for the unit's lifetime; only a new amount of exactly zero counts as
            // death here.
            this.entering = true;

            model.AmountChanged += (sender, e) =>
            {
                if (e.newAmount == 0)
                {
                    this.dead = true;
                    this.running = false;
                    ShowDeathOverlay();
                    animator.SetBool(ANIMATOR_DEAD, true);
                }
            };
        }

        public void DisableStartUi()
        {
            startUi.Disable();
        }
        #endregion

        public void WarpToPosition(PositionController newPosition)
        {
            position = newPosition;
            WarpTo(position.transform.position);
        }

        public void WarpTo(Vector3 pos)
        {
            transform.position = pos;
        }

        public void GetHit(int damage)
        {
            // && binds before ||, so the hit is skipped when the unit is at zero, or dead and not
            // revived.
            if (dead && !_dyingInterrupted || model.amount == 0) return;
            animator.SetTrigger(ANIMATOR_HIT);
            // Damage goes through the model, so its AmountChanged and DamageEvent handlers update
            // the death state and the UI.
            model.ApplyDamage(Models.con.units[model.type], damage);
        }

        public void SetTarget(UnitController target)
        {
            _lastTarget = target;
            // The own-party unit's action slot always sets the layout: an own attacker moves to
            // its slot and puts the target at the slot's target point, while an opponent attacker
            // goes to the target point of the own unit's slot.
            if (model.partyType == BattlePartyType.OWN)
            {
                WarpTo(actionPosition.transform.position);
                _lastTarget.WarpTo(actionPosition.targetPosition.position);
            }
            else
            {
                _lastTarget.WarpTo(_lastTarget.actionPosition.transform.position);
                WarpTo(_lastTarget.actionPosition.targetPosition.position);
            }

            // Both units face each other after moving, whichever side attacks.
            transform.LookAt(_lastTarget.transform);
            _lastTarget.transform.LookAt(transform);
        }

        public IPromise Shoot(UnitController target, int damage)
        {
            // A dead unit asked to attack again is revived first, so it is visible while it
            // shoots.
            MaybeInterruptDying();

            _lastDamage = damage;
            _pendingShootingPromise = new Promise();
            SetTarget(target);
            animator.SetTrigger(ANIMATOR_ATTACK);
            // The 5-second timer lets the sequence go on if no exit callback arrives; afterwards
            // it waits 1.5 s when either unit is dead and not revived, so the death can play, and
            // 0.15 s otherwise.
            return Promise.Race(_pendingShootingPromise, _promiseTimer.WaitFor(5f))
                .Then(() => _promiseTimer.WaitFor((_lastTarget.dead && !_lastTarget._dyingInterrupted) || (dead && !_dyingInterrupted) ? 1.5f : .15f));
        }

        /// <summary>
        /// "die" is set as a bool so the death pose holds, while the other three are one-shot
        /// triggers.
        /// </summary>
        public static readonly int ANIMATOR_DEAD = Animator.StringToHash("die");
        public static readonly int ANIMATOR_VICTORY = Animator.StringToHash("cheer");
        public static readonly int ANIMATOR_HIT = Animator.StringToHash("hit");
        public static readonly int ANIMATOR_ATTACK = Animator.StringToHash("attack");

        public void Cheer()
        {
            animator.SetTrigger(ANIMATOR_VICTORY);
        }

        public void ShowDeathOverlay()
        {
            Camera.main.GetComponent<DeathOverlay>().Run();
        }

        private bool _deadPromiseStarted;
        private bool _dyingInterrupted;

        /// <summary>
        /// Acts only after the sink has started; it reactivates the object and puts its local
        /// height back to 0, undoing the sinking.
        /// </summary>
        public void MaybeInterruptDying()
        {
            if (!dead || !_deadPromiseStarted)
            {
                return;
            }

            Debug.LogWarning("unit resurrected: "+model.type);
            _dyingInterrupted = true;
            this.gameObject.SetActive(true);
            Vector3 tempPos = transform.localPosition;
            tempPos.y = 0;
            transform.localPosition = tempPos;
        }

        public void EndShootAnimation()
        {
            if (_pendingShootingPromise == null)
            {
                return;
            }

            var promise = _pendingShootingPromise;
            _pendingShootingPromise = null;
            promise.Resolve();
        }

        #region events
        public void HitTargetWithDamage()
        {
            if (_lastTarget)
            {
                _lastTarget.GetHit(_lastDamage);
            }
        }

        public void HitTarget()
        {
            if (_lastTarget)
            {
                _lastTarget.animator.SetTrigger(ANIMATOR_HIT);
            }
        }

        /// <summary>
        /// Any animation exit ends a pending attack; with nothing pending it does nothing.
        /// </summary>
        public void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            EndShootAnimation();
        }

        public void OnAnimationUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Starts the sink only once: when the unit is dead and the current state has played at
            // least one full cycle (normalizedTime 1).
            if (!dead || _deadPromiseStarted || stateInfo.normalizedTime < 1)
            {
                return;
            }

            _deadPromiseStarted = true;
            _promiseTimer.WaitUntil(td =>
                {
                    if (td.elapsedTime > 1f)
                    {
                        // After the first second the unit moves down a third of a unit per second
                        // along its own up axis, so it sinks about 1 unit by the 4-second mark.
                        transform.Translate(new Vector3(0, -td.deltaTime/3f, 0));
                    }
                    return _dyingInterrupted || td.elapsedTime > 4;
                })
                .Then(() =>
                {
                    if (_dyingInterrupted)
                    {
                        // Rejecting skips the deactivation, so a revived unit stays visible.
                        return Promise.Rejected(new Exception("dying interrupted"));
                    }
                    gameObject.SetActive(false);

                    return Promise.Resolved();
                }).Done();
        }
        #endregion
    }
}
