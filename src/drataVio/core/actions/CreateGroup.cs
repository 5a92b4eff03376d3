namespace drataVio.core.actions
{
    /// <summary>
    /// Founds a clan with the user as its boss; the emblem is "sign.signColor.shieldColor".
    /// </summary>
    public sealed class CreateGroup : AbstractUserAction<DefaultResult>
    {
        public CreateGroup(ActionButton button, string name, string tag, string profileText, string image) : base("createGroup", button)
        {
            AddField("name", name);
            AddField("tag", tag);
            AddField("profileText", profileText);
            AddField("image", image);
        }
    }
}
