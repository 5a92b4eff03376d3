namespace drataVio.core.actions
{
    /// <summary>
    /// Mails the verification link again, to a changed address if the e-mail differs.
    /// </summary>
    public sealed class ResendEmailVerification : AbstractUserAction<DefaultResult>
    {
        public ResendEmailVerification(ActionButton button, string email) : base("resendEmailVerification", button)
        {
            AddField("email", email);
        }
    }
}
