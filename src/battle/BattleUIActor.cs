/*
 * Shows one unit in the face-off panel: a type icon and slider tinted by party, a remaining-count
 * label, and floating damage numbers. SetData rebinds the panel to a UnitModel and subscribes to
 * its DamageEvent. Each damage event refreshes the count and spawns a new number, and a coroutine
 * reveals and fades that number after a delay. OnDisable removes the subscription and clears any
 * numbers still shown.
 */
using System.Collections;
using drataVio.core;
using models;
using UnityEngine;
using UnityEngine.UI;
using Constants = drataVio.models.Constants;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using scene;
using Action = System.Action;

namespace battle
{
    public class BattleUIActor : MonoBehaviour
    {
        [Header("Basic Info")]
        public Image typeIcon;
        public Slider unitCountSlider;
        public Image unitCountSliderFill;
        public Image unitCountSliderBackground;
        public Text count;

        [Header("Damage")]
        public Animator damageAnimator;
        public GameObject damageContainer;
        public GameObject damagePrefab;

        private UnitModel _model;
        private bool _damageEvent;
        /// <summary>
        /// True exactly while this actor is subscribed to _model's DamageEvent, so ClearEvents
        /// never touches a model it did not bind.
        /// </summary>
        private bool _amountChanged;

        private void OnDisable()
        {
            ClearEvents();
            foreach (Transform child in damageContainer.transform)
                Destroy(child.gameObject);
        }

        /// <summary>
        /// Removing the old subscription first keeps a rebound actor from reacting to the previous
        /// unit's damage.
        /// </summary>
        private void ClearEvents()
        {
            if (!_damageEvent)
            {
                return;
            }
            _model.DamageEvent -= OnDamageEvent;
            _damageEvent = false;
        }
        
        public void SetData(UnitModel model)
        {
            ClearEvents();

            _model = model;

            var type = Models.con.units[model.type];
            typeIcon.sprite = type.typeIcon;
            // Opponent units are red and every other party blue; the same rule tints the slider
            // fill and its half-transparent background.
            typeIcon.color = _model.partyType == BattlePartyType.OPPONENT ? VikColor.RED : VikColor.BLUE;

            unitCountSlider.minValue = 0;
            // The slider runs from 0 to the unit's starting amount, so it shows the share still
            // alive.
            unitCountSlider.maxValue = model.startAmount;

            unitCountSliderFill.color = _model.partyType == BattlePartyType.OPPONENT ? VikColor.RED : VikColor.BLUE;
            unitCountSliderBackground.color = _model.partyType == BattlePartyType.OPPONENT
                ? VikColor.RED_A64
                : VikColor.BLUE_A64;

            UpdateAmountValue();

            _model.DamageEvent += OnDamageEvent;
            _damageEvent = true;
        }

        private void OnDamageEvent(Constants.Unit origin, int damage)
        {
            UpdateAmountValue();

            // Unity destroys objects at the end of the frame, so these children still count in
            // childCount just below.
            foreach (Transform child in damageContainer.transform)
                Destroy(child.gameObject);

            var instance = damageContainer.AddInstance<BattleUiDamage>(damagePrefab);
            instance.SetData(damage);

            // The delay grows with the children not yet removed: with one old number present,
            // childCount is 2, so the new number waits 500 ms; with none, it shows at once.
            StartCoroutine(FadeOutDamage(instance, 500 * (damageContainer.transform.childCount - 1)));
        }

        private IEnumerator FadeOutDamage(BattleUiDamage damageUi, int waitForMillis)
        {
            damageUi.SetActive(false);
            yield return new WaitForSeconds(waitForMillis * .001f);
            // A later damage event may have destroyed this number while it waited.
            if (!damageUi)
                yield break;
            damageAnimator.SetTrigger("AmountWiggle");
            damageUi.SetActive(true);
            damageUi.FadeOut();
        }

        private void UpdateAmountValue()
        {
            unitCountSlider.value = _model.amount;
            // A count of exactly zero shows the localized "dead" text instead of the number.
            count.text = _model.amount == 0 ? Models.i18n.Get("dead") : _model.amount.ToString();
        }
    }
}
