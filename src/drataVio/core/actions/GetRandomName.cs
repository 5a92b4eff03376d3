using AvatarItem = drataVio.models.types.AvatarItem;

namespace drataVio.core.actions
{
    /// <summary>
    /// Asks the server for a free name that fits the given sex.
    /// </summary>
    public sealed class GetRandomName : AbstractUserAction<GetRandomName.Result>
    {
        public sealed class Result : AResult
        {
            public string name;
        }

        public GetRandomName(ActionButton button, AvatarItem.Sex sex) : base("getRandomName", button)
        {
            AddField("sex", sex.ToString());
        }
    }
}
