namespace drataVio.core.actions
{
    /// <summary>
    /// Tells the server that the new player has seen the intro.
    /// </summary>
    public sealed class ReportTutorialFinished : AbstractAction<DefaultResult>
    {
        public ReportTutorialFinished() : base("reportTutorialFinished")
        {
        }
    }
}
