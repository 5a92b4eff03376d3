// Stand-in for the Facebook SDK: no Facebook account signs in here unless the player's command
// `facebook NAME` (the user signing in to the service on the device) or a test sets one; app events
// are logged, not sent; a Graph API picture is a blank texture.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>The access token the next sign-in gives (used once), here the account's name; null means the player cancels.</summary>
        public static string nextAccessToken;

        public static void LogIn(Action<string> onLoggedIn, Action<string> onCancelled)
        {
            var token = nextAccessToken;
            nextAccessToken = null;
            if (token != null) onLoggedIn(token);
            else onCancelled("cancelled");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            UnityEngine.Debug.Log(string.Join(" ", new[] { "facebook event", logEvent, valueToSum?.ToString() }
                .Concat((parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)).Where(x => x != null)));
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters = null)
        {
            LogAppEvent(AppEventName.Purchased + " " + currency, logPurchase, parameters);
        }

        /// <summary>A Graph API request; a picture ("/ID/picture?...") answers with a blank texture of the asked size.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var size = System.Web.HttpUtility.ParseQueryString(query.Contains('?') ? query.Substring(query.IndexOf('?')) : "");
            int.TryParse(size["width"], out int width);
            int.TryParse(size["height"], out int height);
            UnityEngine.Debug.Log("facebook graph " + method + " " + query);
            callback?.Invoke(new GraphResult { Texture = new UnityEngine.Texture2D(width, height) { name = query } });
        }

        private sealed class GraphResult : IGraphResult
        {
            public UnityEngine.Texture2D Texture { get; set; }
        }
    }

    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET, POST, DELETE }

    public interface IGraphResult
    {
        UnityEngine.Texture2D Texture { get; }
    }

    public static class AppEventName
    {
        public const string SpentCredits = "fb_mobile_spent_credits";
        public const string CompletedTutorial = "fb_mobile_tutorial_completion";
        public const string Purchased = "fb_mobile_purchase";
    }
}
