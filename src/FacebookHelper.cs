// Stands in for the game's wrapper over the Facebook SDK's analytics calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics events are logged instead of sent.
/// </summary>
public static class FacebookHelper
{
    public static void FireSpendVirtualCurrencyMoney(int value, string itemType, string itemName, Dictionary<string, object> parameters)
    {
        Debug.Log("analytics facebook spend money " + value + " " + itemType + " " + itemName);
    }
}
