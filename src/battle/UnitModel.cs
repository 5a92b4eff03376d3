/*
 * Holds the state of one unit stack in a battle: party, unit type, starting and current amount.
 * Every write to amount raises AmountChanged with the old and new values. The nameplate and
 * UnitController subscribe to that event to follow losses and detect death. ApplyDamage subtracts
 * the damage, which raises AmountChanged, and then raises DamageEvent, which the face-off actor
 * uses for damage numbers.
 */
using Constants = drataVio.models.Constants;
using System;
using battle;
using scene;
using UnityEngine;
using drataVio.core.actions;
using drataVio.models;

namespace battle
{
    public class UnitModel
    {
        public delegate void ApplyDamageDelegate(Constants.Unit origin, int damage);

        public BattlePartyType partyType { get; private set; }
        public string type { get; private set; }
        

        private int _amount;
        
        /// <summary>
        /// Every write raises AmountChanged, even when the value does not change, so subscribers
        /// see each assignment.
        /// </summary>
        public int amount {
            get { return _amount; }
            set
            {
                var oldAmount = _amount;
                _amount = value;
                
                if (AmountChanged != null)
                {
                    AmountChanged(this, new UnitModelAmountEvent(oldAmount, _amount));
                }
            }
        }
        public int startAmount { get; private set; }
        
        public class UnitModelAmountEvent : EventArgs
        {
            public int oldAmount { get; private set; }
            public int newAmount { get; private set; }

            public int GetDelta()
            {
                // Old minus new, so losses are positive: going from 50 to 35 gives 15.
                return oldAmount - newAmount;
            }
            
            public UnitModelAmountEvent(int oldAmount, int newAmount)
            {
                this.oldAmount = oldAmount;
                this.newAmount = newAmount;
            }
        }

        public event EventHandler<UnitModelAmountEvent> AmountChanged;
        public event ApplyDamageDelegate DamageEvent;

        public UnitModel(BattlePartyType partyType, string type, int amount)
        {
            this.partyType = partyType;
            this.type = type;
            // No handler can be attached yet while the constructor runs, so this first assignment
            // raises nothing.
            this.amount = amount;
            // Fixed at the initial amount; the face-off slider uses it as its maximum.
            this.startAmount = amount;
        }

        public void ApplyDamage(Constants.Unit origin, int damage)
        {
            // Runs first, so DamageEvent handlers already read the reduced amount; for example 30
            // minus 12 leaves 18 before the event fires.
            amount -= damage;
            if (DamageEvent != null)
            {
                DamageEvent(origin, damage);
            }
        }
    }
}
