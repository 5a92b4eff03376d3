/*
 * Drives the defence set-up screen: one selector per unit type, an amount selector that takes the
 * defenders panel's place while open, a name plate with totals, and a save button. Init must run
 * before any click handler, since they all go through the BattleDefenseController it stores. Init
 * also subscribes UpdateState to booster changes, and OnDisable undoes this and clears the save
 * button's runtime listeners. A confirmed amount removes, updates or adds a defender, then
 * UpdateSelectors refreshes the edited selector and applies the cap to the rest.
 */
using System.Linq;
using battle;
using battle.defense;
using drataVio.core;
using drataVio.models;
using prefabs.battle;
using RSG.Promises;
using scene.audio;
using UnityEngine;

namespace prefabs
{
    public class BattleDefenseHud : MonoBehaviour
    {
        [Header("Basic")] public UnitSelector[] unitSelectors;
        public UnitAmountSelector unitAmountSelector;
        public UnityEngine.UI.Button closeButton;

        [Header("Visualization")] public GameObject defenders;
        public BattlePartyOverlayController myNamePlate;

        [Header("Boosters")] public BoosterController booster;

        [Header("Saving")] public UnityEngine.UI.Button saveButton;
        public UnityEngine.UI.Image saveStateImage;

        private BattleDefenseController _controller;

        void OnDisable()
        {
            saveButton.onClick.RemoveAllListeners();
            BoosterButtonController.Changed -= UpdateState;
        }


        public void Init(BattleDefenseController controller, int maxUnits)
        {
            _controller = controller;

            InitDefenders(maxUnits);
            myNamePlate.SetData(Models.user, 0);
            unitAmountSelector.SetActive(false);
            unitAmountSelector.SetMaxUnits(maxUnits);
            UpdateUiComponents();
            BoosterButtonController.Changed += UpdateState;
        }

        private void InitDefenders(int maxUnits)
        {
            defenders.SetActive(true);

            foreach (var selector in unitSelectors)
            {
                // Selector GameObject names double as unit type keys into Models.con.units, so a
                // selector named after no unit makes this lookup fail.
                var unlocked = Models.con.units[selector.name].IsUnlocked();
                selector.SetActive(unlocked);

                if (unlocked)
                {
                    var assigned = _controller.battleController.GetAssignedDefenderCount(selector.name);
                    selector.SetSlider(assigned, maxUnits);
                    // Only types that already have defenders start selected; the others are enabled
                    // while the defence is below the cap, as UpdateSelectors does.
                    selector.Select(assigned > 0);
                    selector.Enable(assigned > 0 || _controller.GetAssignedUnitsCount() < maxUnits);
                }
            }
        }

        private void UpdateSelectors(string lastModifiedType, int lastModifiedTypeCount)
        {
            // The cap is read from the defence unit class here, not taken from the maxUnits passed
            // to Init.
            var maxForAssignedSum = UnitClass.DEFENSE.GetUnitCount();

            // First throws when no selector carries the type's name.
            var lastSelector = unitSelectors.First(x => x.name == lastModifiedType);

            lastSelector.SetSlider(lastModifiedTypeCount, maxForAssignedSum);
            lastSelector.Select(lastModifiedTypeCount > 0);
            lastSelector.PlayActionEffect();

            // Once the assigned total reaches the cap, visible selectors without units are
            // disabled while those already holding units stay enabled; below the cap every visible
            // one is enabled.
            var maxReached = _controller.GetAssignedUnitsCount() >= maxForAssignedSum;

            unitSelectors
                .Where(x => x.gameObject.activeSelf)
                .Each(x => { x.Enable(!maxReached || x.HasAssignedUnits); });
        }

        private void CloseUnitAmountSelector()
        {
            defenders.SetActive(true);
            unitAmountSelector.Close();
            UpdateUiComponents();
        }

        private void UpdateState()
        {
            // The image shows only when neither the unit assignment nor the boosters are dirty.
            saveStateImage.SetActive(!_controller.UnitsDirty() && !booster.dirty);
        }

        private void UpdateUiComponents()
        {
            var currentAmount = _controller.GetAssignedUnitsCount();
            var maxForAssignedSum = UnitClass.DEFENSE.GetUnitCount();

            // The start, losses and current fields show the cap, the assigned count and the free
            // places; e.g. cap 20 with 7 assigned shows 20, 7 and 13.
            myNamePlate.start.text = maxForAssignedSum.ToString("N0");
            myNamePlate.losses.text = currentAmount.ToString("N0");
            myNamePlate.current.text = (maxForAssignedSum - currentAmount).ToString("N0");
            // Saving is offered only with at least one defender assigned.
            saveButton.SetActive(currentAmount > 0);
            
            UpdateState();
        }

        // ======================================= //
        // Navigation Calls from Buttons or Events //
        // ======================================= //

        public void OnUnitSelectorClick(UnitSelector selector)
        {
            Sound.BUTTON.Play();
            var selectorName = selector.name;
            var selectedUnit = Models.con.units[selectorName];
            // Null when no defender of this type is placed yet.
            var assignedUnitController =
                _controller.battleController.defenseUnits.FirstOrDefault(x => x.model.type == selectedUnit.type);

            // These stay hidden while the amount selector is open; CloseUnitAmountSelector brings
            // them back through UpdateUiComponents.
            saveButton.SetActive(false);
            defenders.SetActive(false);
            unitAmountSelector.SetActive(true);
            unitAmountSelector.SetData(
                selectedUnit,
                assignedUnitController,
                _controller.GetAssignedUnitsCount()
            );
        }

        public void OnRemoveUnitClick()
        {
            Sound.BUTTON.Play();

            // Closing first refreshes the UI before the removal, so the call at the end is what
            // shows the new totals.
            CloseUnitAmountSelector();

            // Without a placed defender there is nothing to remove and only the UI is refreshed.
            var unitController = unitAmountSelector.GetUnitController();
            if (unitController)
            {
                _controller.battleController.RemoveDefenseUnit(unitController);
                _controller.AdjustDefenderPositions();

                // Passing 0 deselects this type's selector and re-enables the others if the total
                // drops below the cap.
                UpdateSelectors(unitController.model.type, 0);
            }

            UpdateUiComponents();
        }

        public void OnCancelUnitSelectionClick()
        {
            Sound.BUTTON.Play();
            CloseUnitAmountSelector();
        }

        public void OnConfirmUnitSelectionClick()
        {
            Sound.BUTTON.Play();
            var unitModel = unitAmountSelector.ToUnitModel();
            var unitController = unitAmountSelector.GetUnitController();

            // An existing defender set to zero is removed, an existing one is updated at its own
            // position, and a type with no defender yet is submitted at the first unused position.
            if (unitController && unitModel.startAmount == 0)
            {
                _controller.battleController.RemoveDefenseUnit(unitController);
                _controller.AdjustDefenderPositions();
            }
            else if (unitController)
            {
                unitController.SetData(unitModel);
                _controller.OnUnitPageSubmit(unitController.position, unitModel.type, unitModel.startAmount);
            }
            else
            {
                _controller.OnUnitPageSubmit(
                    _controller.GetFirstUnusedPosition(),
                    unitModel.type,
                    unitModel.startAmount
                );
            }

            // Runs for every branch, so a zero amount also deselects the type.
            UpdateSelectors(unitModel.type, unitModel.startAmount);
            CloseUnitAmountSelector();
            UpdateUiComponents();
        }

        public void OnSaveDefenseClick()
        {
            Sound.BUTTON.Play();
            _controller.SaveDefense();
        }
    }
}
