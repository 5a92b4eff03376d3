namespace drataVio.core.actions
{
    /// <summary>
    /// Registers the user's group for the next group war; only the action name and the button are sent.
    /// </summary>
    public sealed class RegisterForGroupWar : AbstractUserAction<DefaultResult>
    {
        public RegisterForGroupWar(ActionButton button) : base("registerForGroupWar", button)
        {
        }
    }
}
