namespace drataVio.core.actions
{
    /// <summary>
    /// Dissolves the user's clan; only the action name and the button are sent.
    /// </summary>
    public sealed class DeleteGroup : AbstractUserAction<DefaultResult>
    {
        public DeleteGroup(ActionButton button) : base("deleteGroup", button)
        {
        }
    }
}
