namespace drataVio.core.actions
{
    /// <summary>
    /// The player has read the latest news.
    /// </summary>
    public sealed class MarkNewsRead : AbstractAction<DefaultResult>
    {
        public MarkNewsRead() : base("markNewsRead")
        {
        }
    }
}
