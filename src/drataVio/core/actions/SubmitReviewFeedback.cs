/*
 * Builds the "submitReviewFeedback" user action, which sends the feedback text as its only field.
 */
namespace drataVio.core.actions
{
    public sealed class SubmitReviewFeedback : AbstractUserAction<DefaultResult>
    {
        public SubmitReviewFeedback(ActionButton button, string feedback) : base("submitReviewFeedback", button)
        {
            AddField("feedback", feedback);
        }
    }
}
