namespace drataVio.core.actions
{
    /// <summary>
    /// Records a game-kept user setting, such as a completed tutorial step; no button.
    /// </summary>
    public sealed class ModifyUserSystem : AbstractAction<DefaultResult>
    {
        public ModifyUserSystem(string key, string value) : base("modifyUserSystem")
        {
            AddField("key", key);
            AddField("value", value);
        }
    }
}
