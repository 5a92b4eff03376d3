using System;
using drataVio.models;
using drataVio.models.types;

namespace drataVio.core.actions
{
    /// <summary>
    /// Coin prices of what the player lacks: missing money and time left. The server prices the
    /// same way.
    /// </summary>
    public static class BuyAndStart
    {
        public const int MONEY_PER_COIN = 100;
        public const int SECONDS_PER_COIN = 60;

        /// <summary>
        /// Coins for the money the cost is above the stock; e.g. 250 missing money costs 3 coins.
        /// </summary>
        public static int GetCoinsForCost(Ware cost)
        {
            int missing = Math.Max(0, cost.money - Models.town.wares.money);
            return (missing + MONEY_PER_COIN - 1) / MONEY_PER_COIN;
        }

        /// <summary>
        /// Coins for the time, started minutes rounded up; no time left costs nothing.
        /// </summary>
        public static int GetCoinsForTime(double seconds)
        {
            return seconds <= 0 ? 0 : (int)Math.Ceiling(seconds / SECONDS_PER_COIN);
        }
    }
}
