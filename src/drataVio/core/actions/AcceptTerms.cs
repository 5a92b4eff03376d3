namespace drataVio.core.actions
{
    /// <summary>
    /// Records that the player accepts the current terms.
    /// </summary>
    public sealed class AcceptTerms : AbstractAction<DefaultResult>
    {
        public AcceptTerms() : base("acceptTerms")
        {
        }
    }
}
