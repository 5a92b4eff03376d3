// The game's wrapper over the Facebook SDK: analytics events and profile pictures.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using RSG;
using UnityEngine;

/// <summary>
/// Hands the game's analytics events and picture requests on to the Facebook SDK.
/// </summary>
public static class FacebookHelper
{
    public static void FireSpendVirtualCurrencyMoney(int value, string itemType, string itemName, Dictionary<string, object> parameters)
    {
        var p = new Dictionary<string, object>(parameters ?? new Dictionary<string, object>()) { ["currency"] = "money", ["itemType"] = itemType, ["itemName"] = itemName };
        FB.LogAppEvent(AppEventName.SpentCredits, value, p);
    }

    public static void FirePurchase(float price, string currency, string productID)
    {
        FB.LogPurchase(price, currency, new Dictionary<string, object> { ["productID"] = productID });
    }

    public static void FireRewardedAdView(core.ads.VideoReward.Type type)
    {
        FB.LogAppEvent("rewarded_ad_view", null, new Dictionary<string, object> { ["type"] = type.ToString() });
    }

    public static void FireTutorialBegin()
    {
        FB.LogAppEvent("tutorial_begin");
    }

    public static void FireTutorialComplete()
    {
        FB.LogAppEvent(AppEventName.CompletedTutorial);
    }

    /// <summary>
    /// Shows the Facebook picture of a user, of the given size, in the image.
    /// </summary>
    public static void LoadProfileImage(string portalUserID, UnityEngine.UI.Image image, Vector2Int size)
    {
        FB.API("/" + portalUserID + "/picture?type=square&width=" + size.x + "&height=" + size.y, HttpMethod.GET, result =>
        {
            if (image != null && result.Texture != null)
                image.sprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
        });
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
