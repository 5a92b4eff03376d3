// Stand-in for the Facebook SDK's sign-in: no Facebook account signs in here unless the player's command
// `facebook NAME` (the user signing in to the service on the device) or a test sets one.
using System;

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
    }
}
