// Stands in for the game's wrapper over the Facebook SDK's analytics calls.
using System;
using System.Collections.Generic;
using RSG;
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

    public static void FirePurchase(float price, string currency, string productID)
    {
        Debug.Log("analytics facebook purchase " + productID + " " + price + " " + currency);
    }

    public static void FireRewardedAdView(core.ads.VideoReward.Type type)
    {
        Debug.Log("analytics facebook rewarded ad view " + type);
    }

    public static void FireTutorialBegin()
    {
        Debug.Log("analytics facebook tutorial begin");
    }

    public static void FireTutorialComplete()
    {
        Debug.Log("analytics facebook tutorial complete");
    }

    /// <summary>
    /// The Facebook picture of a user; with no Facebook here the image keeps what it shows.
    /// </summary>
    public static void LoadProfileImage(string portalUserID, UnityEngine.UI.Image image, Vector2Int size)
    {
        Debug.Log("facebook picture of " + portalUserID + " not loaded: no facebook here");
    }

    /// <summary>
    /// Signs the player in to Facebook; rejects when the player cancels.
    /// </summary>
    public static IPromise<string> GetAccessToken()
    {
        var promise = new Promise<string>();
        Facebook.Unity.FB.LogIn(promise.Resolve, reason => promise.Reject(new Exception("facebook login: " + reason)));
        return promise;
    }
}
