namespace drataVio.core.actions
{
    /// <summary>
    /// Logs the device in with its stored token ("" for none); with no known token the server
    /// makes a new player and answers with its token.
    /// </summary>
    public sealed class Login : AbstractAction<Login.Result>
    {
        public sealed class Result : AResult
        {
            public string token;
            public int userID;
        }

        public Login(string deviceID, string token) : base("login")
        {
            AddField("deviceID", deviceID);
            AddField("token", token ?? string.Empty);
        }
    }
}
