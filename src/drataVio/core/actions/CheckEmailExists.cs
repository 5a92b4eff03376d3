namespace drataVio.core.actions
{
    /// <summary>
    /// Whether an account has the e-mail already; uniquePrefix is true when no e-mail even begins
    /// with it.
    /// </summary>
    public sealed class CheckEmailExists : AbstractUserAction<CheckEmailExists.Result>
    {
        public sealed class Result : AResult
        {
            public bool emailExists;
            public bool uniquePrefix;
        }

        public CheckEmailExists(ActionButton button, string email) : base("checkEmailExists", button)
        {
            AddField("email", email);
        }
    }
}
