namespace drataVio.core.actions
{
    /// <summary>
    /// Connects the Facebook login to this player. accountStatus: "connected", "migration" (the
    /// login belongs to a player this device may move to) or "otherAccount".
    /// </summary>
    public sealed class AddCredentialsFacebook : AbstractAction<AddCredentialsFacebook.Result>
    {
        public sealed class Result : AResult
        {
            public string accountStatus;
        }

        public AddCredentialsFacebook(string accessToken) : base("addCredentialsFacebook")
        {
            AddField("accessToken", accessToken);
        }
    }
}
