// Game server stand-in: the news.
using System;

namespace server
{
    public sealed partial class Handlers
    {
        /// <summary>The latest news: title, date and HTML message.</summary>
        private void GetNews(Call c)
        {
            c.result.Merge(w.news);
        }

        /// <summary>The player has read the news up to now.</summary>
        private void MarkNewsRead(Call c)
        {
            c.player.user["dtNewsRead"] = Clock.Now;
            c.Changed("user");
        }
    }
}
