/*
 * Base for battle scene controllers that spawn and track unit objects for two sides, battle units
 * and defense units, each in its own dictionary keyed by unit type. Placing a unit either reuses
 * the existing object for that type or instantiates the matching prefab, NPC or player variant,
 * under the units container. Removal destroys the object and drops its key. Subclasses supply view
 * switching, camera handling and clearing through the abstract members.
 */
namespace battle
{
    using System.Collections.Generic;
    using System.Linq;

    using battle.play;
    using battle.start;

    using drataVio.core;

    using drataVio.models;
    using drataVio.models.profiles;

    using scene;

    using UnityEngine;

    public abstract class ABattleController : MonoBehaviour
    {
        public enum UnitPrefabType
        {
            NPC,
            PLAYER
        }

        [Header("Base settings")]
        public AView view;

        public BattlePlayController battlePlay;

        public BattleStartController battleStart;

        [Header("Units")]
        public GameObject unitsContainer;

        public GameObject[] unitPrefabs;
        public GameObject[] unitNpcPrefabs;

        [Header("FillFighters")]
        public GameObject[] fillFightersToIgnore;

        /// <summary>
        /// One controller per unit type per side; placing the same type again updates the existing
        /// controller instead of spawning a second.
        /// </summary>
        private readonly Dictionary<string, UnitController> _battleUnits = new Dictionary<string, UnitController>();
        private readonly Dictionary<string, UnitController> _defenseUnits = new Dictionary<string, UnitController>();

        [Header("Positions")]
        public PositionController waitingPosition;

        public ICollection<UnitController> battleUnits
        {
            get
            {
                return this._battleUnits.Values;
            }
        }

        public ICollection<UnitController> defenseUnits
        {
            get
            {
                return this._defenseUnits.Values;
            }
        }

        public abstract bool IsActive();

        public abstract void ResetCamera();

        public abstract void HideViews();

        public abstract void Clear();

        public abstract BattleStartController ShowStart();

        public abstract BattlePlayController ShowPlay();

        public bool IsBattleUnitAssigned(string type)
        {
            return this._battleUnits.ContainsKey(type);
        }

        public bool IsDefenseUnitAssigned(string type)
        {
            return this._defenseUnits.ContainsKey(type);
        }

        public int GetAssignedDefenderCount(string unitType)
        {
            // Returns 0 for an unassigned type rather than throwing on the missing key.
            return !this.IsDefenseUnitAssigned(unitType) ? 0 : this._defenseUnits[unitType].model.amount;
        }

        public UnitController PlaceBattleUnit(UnitPrefabType type, UnitModel unitModel, PositionController position)
        {
            return this.PlaceUnit(this._battleUnits, Models.con.battleUnits, waitingPosition.transform, type, unitModel, position);
        }

        public UnitController PlaceDefenseUnit(UnitPrefabType type, UnitModel unitModel, PositionController position)
        {
            return this.PlaceUnit(this._defenseUnits, Models.con.defenseUnits, waitingPosition.transform, type, unitModel, position);
        }

        private UnitController PlaceUnit(
            Dictionary<string, UnitController> units,
            global::drataVio.models.Constants.Unit[] conUnits,
            Transform spawnPoint,
            UnitPrefabType type,
            UnitModel unitModel,
            PositionController position)
        {
            UnitController unit;

            if (units.TryGetValue(unitModel.type, out unit))
            {
                unit.SetData(unitModel, position);
                return unit;
            }

            // The prefab arrays are read by the index of the matching type in the constants unit
            // list. A type absent from that list gives -1, which is out of range for both arrays.
            var selectedUnit = System.Array.FindIndex(conUnits, e => e.type == unitModel.type);
            // The prefab type only switches which array is read, so both arrays must line up with
            // the constants list.
            unit = this.unitsContainer.AddInstance<UnitController>(
                type == UnitPrefabType.NPC ? this.unitNpcPrefabs[selectedUnit] : this.unitPrefabs[selectedUnit]);

            unit.SetData(unitModel, position);
            units.Add(unitModel.type, unit);

            return unit;
        }

        public void RemoveBattleUnit(UnitController unit)
        {
            Destroy(unit.gameObject);
            // Removal is keyed by the model's type, so the unit's model must still report the type
            // it was placed under.
            this._battleUnits.Remove(unit.model.type);
        }

        public void RemoveDefenseUnit(UnitController unit)
        {
            Destroy(unit.gameObject);
            this._defenseUnits.Remove(unit.model.type);
        }

        protected void RemoveAllUnits()
        {
            foreach (var battleUnit in this._battleUnits.Values)
            {
                // Unity's overloaded truth test skips entries whose object was already destroyed
                // elsewhere.
                if (battleUnit)
                {
                    Destroy(battleUnit.gameObject);
                }
            }

            foreach (var defenseUnit in this._defenseUnits.Values)
            {
                if (defenseUnit)
                {
                    Destroy(defenseUnit.gameObject);
                }
            }

            // The dictionaries are cleared only after the loops, since changing them during
            // enumeration would throw.
            this._battleUnits.Clear();
            this._defenseUnits.Clear();
        }

        public UnitPrefabType GetUnitPrefabType(IProfile profile)
        {
            // Any profile that is not an NPC profile, including null, counts as a player.
            return (profile is NpcProfile) ? UnitPrefabType.NPC : UnitPrefabType.PLAYER;
        }

        public UnitController GetBattleUnitByPosition(PositionController position)
        {
            // Linear scan that returns the first unit at that position, or null when none stands
            // there.
            return this._battleUnits.Values.FirstOrDefault(e => e.position == position);
        }

        public UnitController GetDefenseUnitByPosition(PositionController position)
        {
            return this._defenseUnits.Values.FirstOrDefault(e => e.position == position);
        }
    }
}
