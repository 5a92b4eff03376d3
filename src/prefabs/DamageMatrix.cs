/*
 * Shows how one unit fares against each unit of the opposing class: defence units for a battle
 * unit, battle units otherwise. Each ratio is the unit's power against the opponent divided by the
 * opponent's power against it, e.g. 30 against 20 gives 1.5. Min and max start at 1, so 1 always
 * lies inside the range passed to every icon.
 */
using System.Collections.Generic;
using drataVio.models;
using static drataVio.models.Constants;
using UnityEngine;

namespace prefabs
{
    public class DamageMatrix : MonoBehaviour
    {
        public DamageMatrixIcon[] icons;

        public void ShowWith(Unit unit)
        {
            var ratios = new Dictionary<string, float>();
            var otherUnits = unit.clazz == "battle" ? Models.con.defenseUnits : Models.con.battleUnits;
            var min = 1f;
            var max = 1f;

            foreach (var otherUnit in otherUnits)
            {
                var attack = unit.power[otherUnit.type];
                var defence = otherUnit.power[unit.type];

                var ratio = (float) attack / defence;

                ratios.Add(otherUnit.type, ratio);

                if (ratio < min)
                {
                    min = ratio;
                }

                if (ratio > max)
                {
                    max = ratio;
                }
            }

            foreach (var icon in icons)
            {
                // Icons of a battle unit carry battle types, translated through
                // battleUnit2defenseUnit to find their ratio.
                var translatedKey = unit.clazz == "battle"
                    ? Models.con.battleUnit2defenseUnit[icon.unitType]
                    : icon.unitType;
                var translatedValue = ratios[translatedKey];

                icon.SetRatio(translatedValue, min, max);
            }
        }
    }
}
