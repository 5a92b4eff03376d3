namespace drataVio.core.actions
{
    /// <summary>
    /// Opens a support ticket: the reply address, the subject's category and sub-category, the
    /// message.
    /// </summary>
    public sealed class RequestSupport : AbstractUserAction<DefaultResult>
    {
        public RequestSupport(ActionButton button, string mail, int catID, int subID, string message) : base("requestSupport", button)
        {
            AddField("mail", mail);
            AddField("catID", catID);
            AddField("subID", subID);
            AddField("message", message);
        }
    }
}
