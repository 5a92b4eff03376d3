using drataVio.models.profiles;

namespace drataVio.core.actions
{
    /// <summary>
    /// Reads one battle; StartBattle and SetTownDefense answer with the same result.
    /// </summary>
    public sealed class GetBattleInfo : AbstractAction<GetBattleInfo.Result>
    {
        public sealed class Result : AResult
        {
            public IProfile defender;
        }

        public GetBattleInfo(int battleID) : base("getBattleInfo")
        {
            AddField("battleID", battleID);
        }
    }
}
