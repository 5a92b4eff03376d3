namespace drataVio.core.actions
{
    /// <summary>
    /// Sets one of the player's own settings, such as "name"; sent as the fields key and value.
    /// </summary>
    public sealed class ModifyUser : AbstractUserAction<DefaultResult>
    {
        public ModifyUser(ActionButton button, string key, string value) : base("modifyUser", button)
        {
            AddField("key", key);
            AddField("value", value);
        }
    }
}
