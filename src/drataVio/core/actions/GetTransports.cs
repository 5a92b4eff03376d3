using System;

namespace drataVio.core.actions
{
    /// <summary>
    /// The user's transports, latest first: what each carried and what became of it.
    /// </summary>
    public sealed class GetTransports : AbstractAction<GetTransports.Result>
    {
        public sealed class Entry
        {
            public string wareType;
            public int amount;
            public DateTime dtStart;
            /// <summary>
            /// "transporting", "arrived", "robbed", "patrol" or "razzia".
            /// </summary>
            public string state;
        }

        public sealed class Result : AResult
        {
            public Entry[] transports;
        }

        public GetTransports() : base("getTransports")
        {
        }
    }
}
