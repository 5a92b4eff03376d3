namespace drataVio.core.actions
{
    /// <summary>
    /// Whether a player has the name already; uniquePrefix is true when no name even begins with
    /// it, so any longer name that does is free too.
    /// </summary>
    public sealed class CheckNameExists : AbstractUserAction<CheckNameExists.Result>
    {
        public sealed class Result : AResult
        {
            public bool nameExists;
            public bool uniquePrefix;
        }

        public CheckNameExists(ActionButton button, string name) : base("checkNameExists", button)
        {
            AddField("name", name);
        }
    }
}
