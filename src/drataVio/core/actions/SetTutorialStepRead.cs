/*
 * Builds the "setTutorialStepRead" action, which sends the step name as its only field.
 */
namespace drataVio.core.actions
{
    public sealed class SetTutorialStepRead : AbstractAction<DefaultResult>
    {
        public SetTutorialStepRead(string name) : base("setTutorialStepRead")
        {
            AddField("name", name);
        }
    }
}
