using drataVio.models;

namespace drataVio.core.actions
{
    /// <summary>
    /// Finds an opponent for a PvP duel.
    /// </summary>
    public sealed class GetDuelOpponent : AbstractUserAction<GetDuelOpponent.Result>
    {
        public sealed class Result : AResult
        {
            public Duel duel;
        }

        public GetDuelOpponent(ActionButton button) : base("getDuelOpponent", button)
        {
        }
    }
}
