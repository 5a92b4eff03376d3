namespace drataVio.models {
    /// <summary>
    /// Tells that the wares of the town or its buildings moved; the amounts are in Town.
    /// </summary>
    public sealed class Wares : ChangeEventSource<Wares> {
        public override Models.Types type => Models.Types.wares;
    }
}
