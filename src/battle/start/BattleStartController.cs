/*
 * Runs the pre-battle screen. SetData takes the chosen target, places its defending units on the
 * defender slots and passes this controller to the HUD. The HUD then calls OnUnitPageSubmit and
 * AdjustAttackerPositions to fill or compact the player's attacker slots; battleController holds
 * every placed unit. StartBattle checks the assigned total against the player's battle unit count,
 * then sends the StartBattle action. It swaps to the battle play scene on success and steps back
 * on error. While enabled, the camera is put in its start state, and town model changes refresh
 * the HUD's unit limit.
 */
using System.Linq;
using Cinemachine;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using prefabs;
using RSG.Promises;
using scene;
using scene.transitions;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;
using StartBattle = drataVio.core.actions.StartBattle;

namespace battle.start
{
    public class BattleStartController : MonoBehaviour
    {
        /// <summary>
        /// Parameter and state names on the state-driven camera's Animator; they have to match the
        /// names in its Animator controller.
        /// </summary>
        private const string CM_CAM_MODE = "cameraMode";
        private const string CM_STATE_START = "StartBattle";

        public ABattleController battleController;

        [Header("Positions")] 
        public Transform defenseLookAtPoint;
        public PositionController[] attackerPositions;
        public PositionController[] defenderPositions;

        [Header("Camera")] 
        public CinemachineStateDrivenCamera cmStateCam;

        private BattleStartHud StartUi => UiController.battleStart;

        private Vector2 _touchStartPos;
        private BattleTargetModel _target;

        private void Awake()
        {
            // Slots and configured positions share the index i, so Models.con.battlePositions must
            // hold at least as many entries as attackerPositions; the defender loop below has the
            // same requirement for defensePositions.
            for (int i = 0, n = attackerPositions.Length; i < n; i++)
            {
                attackerPositions[i].SetData(Models.con.battlePositions[i]);
            }

            for (int i = 0, n = defenderPositions.Length; i < n; i++)
            {
                defenderPositions[i].SetData(Models.con.defensePositions[i]);
            }
        }

        private void OnEnable()
        {
            // Jumps the camera's Animator straight into the start state and sets the cameraMode
            // integer to the start mode.
            var animator = cmStateCam.GetComponent<Animator>();
            animator.Play(CM_STATE_START);
            animator.SetInteger(CM_CAM_MODE, (int) CameraMode.Start);

            // Paired with the RemoveListener in OnDisable, so a disabled screen stops reacting to
            // town changes.
            Models.AddListener(Models.Types.town, OnTownChanged);
        }

        private void OnDisable()
        {
            Models.RemoveListener(OnTownChanged);
        }

        private void OnTownChanged()
        {
            // The limit shown is the player's current battle unit count, read again on every town
            // model change.
            StartUi.UpdateMaxUnits(UnitClass.BATTLE.GetUnitCount());
        }

        public void SetData(BattleTargetModel target)
        {
            // Stored first because InitPositions and StartBattle both read _target.
            _target = target;
            StartUi.Init(this);

            InitPositions();
        }

        private void InitPositions()
        {
            // Total defender count across all types, e.g. units {a: 3, b: 5} gives 8; each unit's
            // start UI gets its own amount alongside this total.
            var totalPower = _target.units.Values.Sum();

            StartUi.SetOpponentNamePlate(_target.profile, totalPower, _target.skin);

            var unitPrefabType = battleController.GetUnitPrefabType(_target.profile);

            foreach (var unit in _target.units)
            {
                var unitType = unit.Key;
                var unitAmount = unit.Value;
                // The target maps each unit type to a defender slot index, so every type in units
                // needs an entry in positions that lies within defenderPositions.
                var position = _target.positions[unitType];
                var positionController = defenderPositions[position];

                var newUnitModel = new UnitModel(BattlePartyType.OPPONENT, unitType, unitAmount);
                var unitController = battleController.PlaceDefenseUnit(unitPrefabType, newUnitModel, positionController);
                // Defenders are placed instantly on their slot, not walked there, and then turned
                // toward defenseLookAtPoint.
                unitController.WarpToPosition(positionController);

                unitController.transform.LookAt(defenseLookAtPoint);
                unitController.startUi.Enable(unitAmount, totalPower, unitType);
            }
        }

        public PositionController GetFirstUnusedPosition()
        {
            // Returns null when every attacker slot already holds a unit.
            return attackerPositions.FirstOrDefault(x => battleController.GetBattleUnitByPosition(x) == null);
        }

        /// <summary>
        /// Shifts units toward the front of attackerPositions. Trace with slots [empty, X, Y]: slot
        /// 0 becomes the empty marker, X's type is written into slot 0 and slot 1 becomes the
        /// marker, then Y is written into slot 1 and slot 2 becomes the marker. The unit's
        /// startAmount is copied, not its current amount.
        /// </summary>
        public void AdjustAttackerPositions()
        {
            PositionController emptyPositionController = null;
            foreach (var positionController in attackerPositions)
            {
                var battleUnit = battleController.GetBattleUnitByPosition(positionController);

                // Uses Unity's implicit bool conversion, so a destroyed unit or slot counts as
                // missing.
                if (battleUnit && emptyPositionController)
                {
                    SetUnitToPosition(emptyPositionController, battleUnit.model.type, battleUnit.model.startAmount);
                    emptyPositionController = positionController;
                }
                else if (!battleUnit)
                {
                    emptyPositionController = positionController;
                }
            }
        }

        public int GetAssignedUnitsCount()
        {
            // Sums the current amounts of all placed player units, so edits made through
            // SetUnitToPosition show at once.
            return battleController.battleUnits.Sum(e => e.model.amount);
        }

        public void OnUnitPageSubmit(PositionController positionController,
            string unitType,
            int unitNumber)
        {
            SetUnitToPosition(positionController, unitType, unitNumber);
        }

        /// <summary>
        /// Four outcomes: an existing unit given a count of 0 is removed; an existing unit of the
        /// same type only has its amount changed; a different type replaces the old unit; an empty
        /// slot gets a new player unit unless the count is 0.
        /// </summary>
        private void SetUnitToPosition(PositionController positionController,
            string unitType,
            int unitNumber)
        {
            var battleUnit = battleController.GetBattleUnitByPosition(positionController);
            if (battleUnit != null)
            {
                if (unitNumber == 0)
                {
                    battleController.RemoveBattleUnit(battleUnit);
                    return;
                }

                if (battleUnit.model.type == unitType)
                {
                    battleUnit.model.amount = unitNumber;
                    return;
                }
                
                // unit type has changed, create a new one

                battleController.RemoveBattleUnit(battleUnit);
            }

            if (unitNumber == 0)
            {
                return;
            }
            
            var model = new UnitModel(BattlePartyType.OWN, unitType, unitNumber);
            battleUnit = battleController.PlaceBattleUnit(ABattleController.UnitPrefabType.PLAYER, model, positionController);
            // New units start at the shared waiting position, not on the slot itself.
            battleUnit.WarpTo(battleController.waitingPosition.transform.position);
        }

        public void StartBattle(Button startBattleButton)
        {
            if (battleController.battleUnits.Count == 0)
            {
                // no player units
                return;
            }
            
            // Same sum as GetAssignedUnitsCount; e.g. 12 assigned with 10 battle units available
            // shows the error dialog, and no request is sent.
            var totalAssignedUnits = battleController.battleUnits.Sum(e => e.model.amount);
            if (totalAssignedUnits > UnitClass.BATTLE.GetUnitCount())
            {
                // battle can't contain more units then a player has in battle
                Dialog.Error(Models.i18n.Get("errUnitsExceedingMax"));
                return;
            }

            var boosters = StartUi.GetActiveBoosters();
            // Stays -1 unless the target's profile is an IUserProfile.
            var defenderUserID = -1;
            if (_target.profile is IUserProfile userProfile)
            {
                defenderUserID = userProfile.userID;
            }

            // Defender start overlays are hidden before the request goes out; the error path does
            // not show them again and transitions back instead.
            battleController.defenseUnits.Each(x => x.DisableStartUi());
            
            // Both dictionaries are keyed by unit type, so two placed units of the same type would
            // make ToDictionary throw before the action runs.
            new StartBattle
            (
                new ActionButton(startBattleButton),
                _target.sectorID,
                battleController.battleUnits.ToDictionary(e => e.model.type, e => e.model.amount),
                battleController.battleUnits.ToDictionary(e => e.model.type, e => e.position.con.position),
                boosters,
                defenderUserID,
                _target.originalBattleID
            )
            .SetOnSuccess(result => Transitions.InstantReplace(Controllers.battle.GetBattlePlay(result)))
            .SetOnError(result => Transitions.BackInstant())
            .Run();
        }

        public void PrepareForIntro(bool introRunning)
        {
            // While an intro runs, the close button is disabled and boosters are hidden; both come
            // back once it ends.
            StartUi.SetCloseButtonInteractable(!introRunning);
            StartUi.SetShowBoosters(!introRunning);
        }

        public void EnableFightOverlay(bool active)
        {
            StartUi.SetShowStartButton(active);
        }
    }
}
