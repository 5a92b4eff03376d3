// Stand-in for the Facebook SDK's sign-in: no Facebook account signs in here unless a test sets one.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>The access token the next sign-in gives (used once); null means the player cancels.</summary>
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
