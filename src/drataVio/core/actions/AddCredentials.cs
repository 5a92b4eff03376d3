namespace drataVio.core.actions
{
    /// <summary>
    /// Sets the player's login e-mail, new or changed; the server then asks for its verification.
    /// </summary>
    public sealed class AddCredentials : AbstractUserAction<DefaultResult>
    {
        public AddCredentials(ActionButton button, string email) : base("addCredentials", button)
        {
            AddField("email", email);
        }
    }
}
