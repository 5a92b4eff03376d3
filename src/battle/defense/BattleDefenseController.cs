/*
 * Places the town's saved defence on the battle scene's defender slots and gives the defence HUD
 * the hooks it uses to edit that line-up. The placed units live in battleController.defenseUnits,
 * and every query and save here reads that list. Awake gives each slot its configured position
 * before OnEnable places any unit. SaveDefense sends the current units, their positions and the
 * HUD's active boosters to the server.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using prefabs;
using scene.ui;
using UnityEngine;

namespace battle.defense
{
    /// <summary>
    /// The town's defence set-up: shows the saved defenders on their slots, lets the player change
    /// them and saves the line-up with its boosters.
    /// </summary>
    public class BattleDefenseController : MonoBehaviour
    {
        public ABattleController battleController;

        [Header("Positions")]
        public Transform lookAtPoint;
        public PositionController[] defenderPositions;

        private BattleDefenseHud DefenseUi => UiController.battleDefense;

        private void Awake()
        {
            for (int i = 0, n = defenderPositions.Length; i < n; i++)
            {
                // Slots and configured positions pair up by index, so Models.con.defensePositions
                // needs at least as many entries as defenderPositions.
                defenderPositions[i].SetData(Models.con.defensePositions[i]);
            }
        }

        private void OnEnable()
        {
            var defense = Models.town.defense;
            // Types with zero units are skipped. Every other saved type needs a valid slot index
            // in defense.positions.
            foreach (var unit in defense.units.Where(u => u.Value > 0))
            {
                SetUnitToPosition(defenderPositions[defense.positions[unit.Key]], unit.Key, unit.Value);
            }

            DefenseUi.Init(this, UnitClass.DEFENSE.GetUnitCount());
            DefenseUi.booster.SetSaved(defense.boosters);
        }

        public int GetAssignedUnitsCount()
        {
            return battleController.defenseUnits.Sum(e => e.model.amount);
        }

        public PositionController GetFirstUnusedPosition()
        {
            return defenderPositions.FirstOrDefault(x => battleController.GetDefenseUnitByPosition(x) == null);
        }

        /// <summary>
        /// True when the line-up differs from the town's saved defence.
        /// </summary>
        public bool UnitsDirty()
        {
            var defense = Models.town.defense;
            var units = GetUnits();
            // Three tests, any of which makes it dirty: the placed type count differs from the
            // saved types with a positive amount, a placed type's amount differs or was never
            // saved, or its position value differs. Example: saved {archer: 5 on 0} and placed
            // {archer: 5 on 2} passes the first two tests and is dirty by the third.
            return units.Count != defense.units.Count(u => u.Value > 0)
                   || units.Any(u => !defense.units.TryGetValue(u.Key, out var n) || n != u.Value)
                   || GetPositions().Any(p => !defense.positions.TryGetValue(p.Key, out var n) || n != p.Value);
        }

        /// <summary>
        /// Closes gaps in slot order, as the attack set-up does.
        /// </summary>
        public void AdjustDefenderPositions()
        {
            // Walks the slots in order and remembers the latest free one. An occupied slot after a
            // free one warps its unit there and then counts as free itself. Example: [A, free, B,
            // C] ends as [A, B, C, free].
            PositionController empty = null;
            foreach (var position in defenderPositions)
            {
                var unit = battleController.GetDefenseUnitByPosition(position);
                if (unit && empty)
                {
                    unit.WarpToPosition(empty);
                    empty = position;
                }
                else if (!unit)
                {
                    empty = position;
                }
            }
        }

        public void OnUnitPageSubmit(PositionController position, string unitType, int unitNumber)
        {
            SetUnitToPosition(position, unitType, unitNumber);
        }

        private void SetUnitToPosition(PositionController position, string unitType, int unitNumber)
        {
            var unit = battleController.GetDefenseUnitByPosition(position);
            if (unit != null)
            {
                // The same type on the slot only takes the new amount and keeps its unit. A
                // different type or a zero count removes the old unit first.
                if (unitNumber == 0 || unit.model.type != unitType)
                {
                    battleController.RemoveDefenseUnit(unit);
                }
                else
                {
                    unit.model.amount = unitNumber;
                    return;
                }
            }

            // A zero count only clears the slot.
            if (unitNumber == 0)
            {
                return;
            }

            unit = battleController.PlaceDefenseUnit(ABattleController.UnitPrefabType.PLAYER,
                new UnitModel(BattlePartyType.OWN, unitType, unitNumber), position);
            unit.transform.LookAt(lookAtPoint);
        }

        private Dictionary<string, int> GetUnits()
        {
            // GetUnits and GetPositions are both keyed by unit type, so the line-up holds at most
            // one unit per type; ToDictionary throws on a duplicate key.
            return battleController.defenseUnits.ToDictionary(e => e.model.type, e => e.model.amount);
        }

        private Dictionary<string, int> GetPositions()
        {
            return battleController.defenseUnits.ToDictionary(e => e.model.type, e => e.position.con.position);
        }

        public void SaveDefense()
        {
            var boosters = DefenseUi.booster.GetActiveBoosters();
            // The same boosters list read before sending is marked saved in Run's callback, so
            // boosters toggled while the request runs don't count as saved.
            new SetTownDefense(new ActionButton(DefenseUi.saveButton), GetUnits(), GetPositions(), boosters)
                .Run(result => DefenseUi.booster.SetSaved(boosters));
        }
    }
}
