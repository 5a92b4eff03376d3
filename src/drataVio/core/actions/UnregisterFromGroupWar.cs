/*
 * Builds the "unregisterFromGroupWar" user action, which sends no fields.
 */
namespace drataVio.core.actions
{
    public sealed class UnregisterFromGroupWar : AbstractUserAction<DefaultResult>
    {
        public UnregisterFromGroupWar(ActionButton button) : base("unregisterFromGroupWar", button)
        {
        }
    }
}
