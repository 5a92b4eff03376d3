// Stands in for the game's wrapper over the Firebase analytics SDK calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics events are logged instead of sent.
/// </summary>
public static class FirebaseHelper
{
    public static void FireSpendVirtualCurrency(string currency, int value, string itemType, string itemName, Dictionary<string, string> parameters)
    {
        Debug.Log("analytics firebase spend " + currency + " " + value + " " + itemType + " " + itemName);
    }

    public static void FireRewardedAdView(core.ads.VideoReward.Type type)
    {
        Debug.Log("analytics firebase rewarded ad view " + type);
    }

    public static void FireTutorialBegin()
    {
        Debug.Log("analytics firebase tutorial begin");
    }

    public static void FireTutorialComplete()
    {
        Debug.Log("analytics firebase tutorial complete");
    }
}
