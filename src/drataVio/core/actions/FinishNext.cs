namespace drataVio.core.actions
{
    /// <summary>
    /// Finishes a running job (next entry) now for coins.
    /// </summary>
    public sealed class FinishNext : AbstractUserAction<DefaultResult>
    {
        public FinishNext(ActionButton button, int nextID) : base("finishNext", button)
        {
            AddField("nextID", nextID);
        }
    }
}
