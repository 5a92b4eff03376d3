/*
 * Drives the attack set-up screen: a selector per unit type, an amount selector that takes the
 * attackers panel's place while open, a start button, boosters, the opponent's name plate and an
 * instant refill button. Awake wires the start, refill and close buttons; while enabled, user or
 * town model changes refresh the refill button. Init must be given the BattleStartController
 * before the start or selector handlers run, since they read it. Assigning an amount removes,
 * updates or adds an attacker, and the start button is shown only while at least one attacker is
 * assigned. The public Set and Click methods let other code steer the screen directly.
 */
using System.Linq;
using battle.start;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.models.types;
using models.types;
using prefabs.battle;
using prefabs.ui.overlay.animated;
using RSG.Promises;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class BattleStartHud : MonoBehaviour
    {
        [SerializeField] private UnitSelector[] _unitSelectors;
        [SerializeField] private UnitAmountSelector _unitAmountSelector;

        [Header("Visibility"), SerializeField]
        private GameObject _attackers;

        [Header("Control"), SerializeField] private Button _startButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private BoosterController _booster;
        [SerializeField] private global::battle.BattlePartyOverlayController _opponentNamePlate;

        [Header("instant refill"), SerializeField]
        private Button _refillButton;

        [SerializeField] private Text _recruitsNum;
        [SerializeField] private Image _inventoryImg;
        [SerializeField] private Image _coinsImg;

        private BattleStartController _controller;

        void Awake()
        {
            _startButton.onClick.AddListener(OnBattleStartClick);
            _refillButton.onClick.AddListener(OnRefillClick);
            // GameController.instance must already exist when Awake runs, as the close listener is
            // bound to it here.
            _closeButton.onClick.AddListener(GameController.instance.OnLastViewInstantClick);
        }

        void OnEnable()
        {
            // The listener is registered for the combined user and town flags; OnDisable removes
            // it by callback alone.
            Models.AddListener(Models.Types.user | Models.Types.town, RefreshRefillButton);
        }

        void OnDisable()
        {
            Models.RemoveListener(RefreshRefillButton);
        }

        // ======================================= //
        // ================= Init ================ //
        // ======================================= //

        public void Init(BattleStartController controller)
        {
            _controller = controller;

            InitAttackers();
            _unitAmountSelector.SetActive(false);
            // The start button stays hidden until CloseUnitAmountSelector or the remove and
            // confirm handlers find an attacker assigned.
            _startButton.SetActive(false);
            _attackers.SetActive(true);
        }

        // ======================================= //
        // ================ Utils ================ //
        // ======================================= //

        private void RefreshRefillButton()
        {
            // The refill amount is the battle class's recruitable count plus its GetNextUnitCount;
            // e.g. 8 and 3 give the label +11.
            var amount =
                UnitClass.BATTLE.GetRecruitableUnitCount()
                + UnitClass.BATTLE.GetNextUnitCount()
                ;

            // With nothing to refill the button is hidden and the labels are left as they were.
            if (amount <= 0)
            {
                _refillButton.SetActive(false);
                return;
            }

            _recruitsNum.text = "+" + amount.ToString("N0");

            // A units item in the inventory switches the icon from coins to inventory, matching
            // the branch OnRefillClick takes.
            var hasInventoryItem = Models.user.inventory.GetUnitsItem() != null;

            _inventoryImg.SetActive(hasInventoryItem);
            _coinsImg.SetActive(!hasInventoryItem);
            _refillButton.SetActive(true);
        }

        private void OnBattleStartClick()
        {
            // Fails when Init has not set the controller; the click is then logged and ignored.
            if (!_controller)
            {
                Debug.LogError("controller not set");
                return;
            }

            Sound.BUTTON.Play();
            _controller.StartBattle(_startButton);
        }

        private void OnRefillClick()
        {
            // Counts are read again at click time; a zero total logs an error and returns before
            // the button sound.
            var fromRecruitable = UnitClass.BATTLE.GetRecruitableUnitCount();
            var fromNext = UnitClass.BATTLE.GetNextUnitCount();
            var totalAmount = fromRecruitable + fromNext;

            if (totalAmount <= 0)
            {
                Debug.LogError("nothing to refill");
                return;
            }

            Sound.BUTTON.Play();

            var item = Models.user.inventory.GetUnitsItem();

            // With a units item the item is consumed; without one the player is offered a coin
            // purchase instead.
            if (item != null)
            {
                new ConsumeInventoryItem(
                    new ActionButton(_refillButton),
                    item,
                    string.Empty
                ).Run(itemConsumedResult =>
                {
                    // Zero or fewer charges gained means the item did nothing.
                    if (itemConsumedResult.deltaCharges <= 0)
                    {
                        Dialog.Ok(Models.i18n.Get("inventory_notConsumable_title"),
                            Models.i18n.Get("inventory_notConsumable_description"));
                    }
                    else
                    {
                        // A positive charge gain is shown in the animated overlay.
                        AnimatedOverlay.Show(itemConsumedResult);
                    }
                });
            }
            else
            {
                var unitClass = UnitClass.BATTLE;
                var unit = unitClass.GetFirstUnit();
                // Only recruitable units are priced in money: the first battle unit's costs times
                // fromRecruitable, turned into coins by GetCoinsForCost.
                var totalCost = unit.costs * fromRecruitable;
                var buyAndStartCoins = BuyAndStart.GetCoinsForCost(totalCost);
                int buyAndFinishCoins;
                var next = Models.town.GetNext(drataVio.models.types.NextEntry.Clazz.unitBattle);
                // With a battle entry in progress, finishing time is its remaining seconds plus
                // its per-unit duration times fromRecruitable; e.g. 30 s left on an entry of 5
                // units over 100 s with 4 recruitable gives 30 + 20 × 4 = 110 s.
                if (next != null)
                {
                    // remaining seconds
                    var remainingSeconds = (next.dtEnd - App.ServerNow).TotalSeconds;

                    // seconds per single unit * all remaining units
                    var durationInSeconds = (next.dtEnd - next.dtStart).TotalSeconds;

                    buyAndFinishCoins =
                        BuyAndStart.GetCoinsForTime(remainingSeconds + durationInSeconds / next.num * fromRecruitable);
                }
                else
                {
                    // Without a running entry, each recruitable unit adds its full GetDuration.
                    var durationInSeconds = unit.GetDuration();
                    buyAndFinishCoins = BuyAndStart.GetCoinsForTime(durationInSeconds * fromRecruitable);
                }

                var title = Models.i18n.Get("buyAndFinish.title");
                // The buy-and-start message variant is chosen only when the money part costs
                // coins.
                var message = Models.i18n.Get(
                    buyAndStartCoins > 0 ? "buyAndFinish.buyAndStart.message" : "buyAndFinish.message",
                    "money", Utilities.ShortNum(totalCost.money, false),
                    "buyAndStartCoins", buyAndStartCoins.ToString("N0"),
                    "finishCoins", buyAndFinishCoins.ToString("N0")
                );

                // The dialog asks for the summed coins, and BuyAndFinishUnits receives
                // totalAmount, which includes the next-entry units as well as the recruitable
                // ones.
                var totalCoins = buyAndStartCoins + buyAndFinishCoins;
                Dialog.ConfirmBuy(
                    totalCoins,
                    new BuyAndFinishUnits(
                        new ActionButton(_refillButton),
                        unitClass,
                        totalAmount,
                        totalCoins
                    ),
                    title,
                    message
                );
            }
        }

        private void InitAttackers()
        {
            foreach (var selector in _unitSelectors)
            {
                // Each selector is reset, shown only if its unit is unlocked, and starts at 0 of
                // the battle cap; selector names serve as unit type keys.
                selector.Reset();
                selector.SetActive(Models.con.units[selector.name].IsUnlocked());
                selector.SetSlider(0, UnitClass.BATTLE.GetUnitCount());
            }
        }

        private void UpdateSelectors(string lastModifiedType, int lastModifiedTypeCount)
        {
            // The cap is read from the battle unit class at each call.
            var maxForAssignedSum = UnitClass.BATTLE.GetUnitCount();

            // First throws when no selector carries the type's name.
            var lastSelector = _unitSelectors.First(x => x.name == lastModifiedType);

            lastSelector.SetSlider(lastModifiedTypeCount, maxForAssignedSum);
            lastSelector.Select(lastModifiedTypeCount > 0);
            lastSelector.PlayActionEffect();

            // Once the assigned total reaches the cap, visible selectors without units are
            // disabled while those holding units stay enabled.
            var maxReached = _controller.GetAssignedUnitsCount() >= maxForAssignedSum;

            _unitSelectors
                .Where(x => x.gameObject.activeSelf)
                .Each(x => { x.Enable(!maxReached || x.HasAssignedUnits); });
        }

        private void CloseUnitAmountSelector()
        {
            _attackers.SetActive(true);
            _unitAmountSelector.Close();

            // Start is shown only while at least one attacker is assigned.
            _startButton.SetActive(_controller.GetAssignedUnitsCount() > 0);
        }

        // ======================================= //
        // =============== Getters =============== //
        // ======================================= //

        public void UpdateMaxUnits(int newVal)
        {
            // Only the selectors' own limits change here; InitAttackers and UpdateSelectors keep
            // reading the cap from UnitClass.BATTLE.
            _unitAmountSelector.SetMaxUnits(newVal);

            foreach (var unitSelector in _unitSelectors)
            {
                unitSelector.SetMaxUnits(newVal);
            }
        }

        // ======================================= //
        // Navigation Calls from Buttons or Events //
        // ======================================= //

        public void OnUnitSelectorClick(UnitSelector selector)
        {
            Sound.BUTTON.Play();
            var selectorName = selector.name;
            var selectedUnit = Models.con.units[selectorName];
            // Null when no attacker of this type is placed yet.
            var assignedUnitController =
                _controller.battleController.battleUnits.FirstOrDefault(x => x.model.type == selectedUnit.type);

            // Start button and attackers stay hidden while the amount selector is open;
            // CloseUnitAmountSelector brings them back.
            _startButton.SetActive(false);
            _attackers.SetActive(false);
            _unitAmountSelector.SetActive(true);
            _unitAmountSelector.SetData(
                selectedUnit,
                assignedUnitController,
                _controller.GetAssignedUnitsCount()
            );
        }

        public void OnRemoveUnitClick()
        {
            Sound.BUTTON.Play();

            // The selector is closed before the removal, so the start button is set again
            // afterwards from the new count.
            CloseUnitAmountSelector();

            var unitController = _unitAmountSelector.GetUnitController();
            if (unitController)
            {
                _controller.battleController.RemoveBattleUnit(unitController);
                _controller.AdjustAttackerPositions();

                UpdateSelectors(unitController.model.type, 0);
            }

            _startButton.SetActive(_controller.GetAssignedUnitsCount() > 0);
        }

        public void OnCancelUnitSelectionClick()
        {
            Sound.BUTTON.Play();
            CloseUnitAmountSelector();
        }

        public void OnConfirmUnitSelectionClick()
        {
            Sound.BUTTON.Play();
            var unitModel = _unitAmountSelector.ToUnitModel();
            var unitController = _unitAmountSelector.GetUnitController();

            // An existing attacker set to zero is removed, an existing one is updated at its own
            // position, and a type with no attacker yet is submitted at the first unused position.
            if (unitController && unitModel.startAmount == 0)
            {
                _controller.battleController.RemoveBattleUnit(unitController);
                _controller.AdjustAttackerPositions();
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
            _startButton.SetActive(_controller.GetAssignedUnitsCount() > 0);
        }

        public void SetShowBoosters(bool show)
        {
            _booster.SetActive(show);
        }

        public void SetShowStartButton(bool show)
        {
            _startButton.SetActive(show);
        }

        /// <summary>
        /// Runs the same handler as a user click, including the controller check and the sound.
        /// </summary>
        public void ClickStartButton()
        {
            OnBattleStartClick();
        }

        public void ClickFirstUnitSelector()
        {
            // First throws if no selectors are assigned; the click handler also plays the button
            // sound.
            OnUnitSelectorClick(_unitSelectors.First());
        }

        public void SetCloseButtonInteractable(bool interactable)
        {
            _closeButton.interactable = interactable;
        }

        public void SetShowAttackers(bool showOrHide)
        {
            _attackers.SetActive(showOrHide);
        }
        
        public void SetOpponentNamePlate(IProfile profile, int startUnits, string usedSkin)
        {
            _opponentNamePlate.SetData(profile, startUnits, usedSkin);
        }

        public string[] GetActiveBoosters()
        {
            return _booster.GetActiveBoosters();
        }
    }
}
