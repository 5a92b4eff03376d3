/*
 * Holds a snapshot of shared game data (trade prices, a group war schedule, two event records and
 * the latest news time) and derives display values from it. As its own ChangeEventSource, a
 * received snapshot replaces the held instance through the base class, and subscribers are
 * notified there.
 */
using System;
using System.Collections.Generic;

namespace drataVio.models {
    public sealed class All : ChangeEventSource<All> {

        public sealed class Happening {
            public int id;
            public string type;
            public types.Happening.Status status;
            public DateTime dtEnd;

            public bool IsActive() {
                return status == types.Happening.Status.active;
            }
            public bool IsWarmup() {
                return status == types.Happening.Status.warmup;
            }
            public bool IsCooldown() {
                return status == types.Happening.Status.cooldown;
            }
        }

        public sealed class GroupWarSchedule {
            public DateTime dt;
            public bool soon;
        }

        public override Models.Types type => Models.Types.all;

        public Dictionary<string, double> tradePrices;
        public GroupWarSchedule groupWarSchedule;
        public Happening happening, groupHappening;

        public DateTime latestNews;

        public bool NewsAvailable() {
            // && binds before ||, so admins always get true; others get true only while latestNews
            // is in the past and less than seven days old. Example: news three days old gives
            // true, eight days old or in the future gives false.
            return Models.user.isAdmin || latestNews < App.ServerNow && latestNews.AddDays(7) > App.ServerNow;
        }

        public string FormatTradePrice(string resource) {
            // The listed price is scaled by the user's sales boost and formatted with group
            // separators: two decimals for amber, one for iron and cloth, none for silver.
            // Example: amber 1.234 × 1.5 gives "1.85". Any other name throws ArgumentException,
            // and a listed name missing from tradePrices throws KeyNotFoundException.
            double factor = Models.user.GetSalesBoostFactor();

            switch (resource) {
                case "amber":   return (tradePrices["amber"] * factor).ToString("N2");
                case "iron":    return (tradePrices["iron"] * factor).ToString("N1");
                case "cloth":   return (tradePrices["cloth"] * factor).ToString("N1");
                case "silver":  return (tradePrices["silver"] * factor).ToString("N0");
                default: throw new ArgumentException("resource = " + resource);
            }
        }
    }
}
