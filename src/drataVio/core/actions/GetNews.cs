using System;

namespace drataVio.core.actions
{
    /// <summary>
    /// The latest news: its title, date and HTML message.
    /// </summary>
    public sealed class GetNews : AbstractAction<GetNews.Result>
    {
        public sealed class Result : AResult
        {
            public string title;
            public DateTime? dt;
            public string message;

            /// <summary>
            /// No news yet: the server answers without a date.
            /// </summary>
            public bool IsEmpty()
            {
                return !dt.HasValue;
            }
        }

        public GetNews() : base("getNews")
        {
        }
    }
}
