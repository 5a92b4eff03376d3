namespace drataVio.core.actions
{
    /// <summary>
    /// Sets one field of the user's clan ("name", "tag", "profileText", "motd" or "image").
    /// </summary>
    public sealed class ModifyGroup : AbstractUserAction<DefaultResult>
    {
        public ModifyGroup(ActionButton button, string field, string value) : base("modifyGroup", button)
        {
            AddField("field", field);
            AddField("value", value);
        }
    }
}
