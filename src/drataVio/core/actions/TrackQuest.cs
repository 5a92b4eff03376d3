/*
 * Builds the "trackQuest" user action, which sends the quest id as its only field.
 */
namespace drataVio.core.actions
{
    public sealed class TrackQuest : AbstractUserAction<DefaultResult>
    {
        public TrackQuest(ActionButton button, int questID) : base("trackQuest", button)
        {
            AddField("questID", questID);
        }
    }
}
