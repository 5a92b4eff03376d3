// The game's wrapper over the Firebase analytics SDK.
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;

/// <summary>
/// Hands the game's analytics events on to Firebase.
/// </summary>
public static class FirebaseHelper
{
    /// <summary>
    /// Sends one spend event with the three fixed parameters first, then one string parameter per
    /// dictionary entry in the dictionary's order; a null dictionary adds none. itemType and
    /// itemName are joined by one space, so ("unit", "archer") gives "unit archer".
    /// </summary>
    public static void FireSpendVirtualCurrency(string currency, int value, string itemType, string itemName, Dictionary<string, string> parameters)
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, new[]
        {
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currency),
            new Parameter(FirebaseAnalytics.ParameterValue, value),
            new Parameter(FirebaseAnalytics.ParameterItemName, itemType + " " + itemName),
        }.Concat((parameters ?? new Dictionary<string, string>()).Select(p => new Parameter(p.Key, p.Value))).ToArray());
    }

    public static void FireRewardedAdView(core.ads.VideoReward.Type type)
    {
        // Unlike the other events, the event name and its parameter name are plain strings, not
        // SDK constants; the value is the enum member's name.
        FirebaseAnalytics.LogEvent("rewarded_ad_view", new Parameter("type", type.ToString()));
    }

    public static void FireTutorialBegin()
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin);
    }

    public static void FireTutorialComplete()
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
    }
}
