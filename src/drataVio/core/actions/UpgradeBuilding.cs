/*
 * Builds the "upgradeBuilding" user action for one building, sending its type. Once the action
 * succeeds, it reports the money spent on the upgrade to analytics.
 */
using System.Collections.Generic;
using drataVio.models;

namespace drataVio.core.actions
{
    public sealed class UpgradeBuilding : AbstractUserAction<DefaultResult>
    {
        /// <summary>
        /// Kept so that OnSuccess can read the building's cost, type and level after the request
        /// returns.
        /// </summary>
        private readonly Town.Building _building;

        public UpgradeBuilding(ActionButton button, Town.Building building) : base("upgradeBuilding", button)
        {
            _building = building;
            AddField("type", building.type);
        }

        protected override void OnSuccess(DefaultResult result)
        {
            // The same spend, the building's upgradeCosts.money, is sent to both the Firebase and
            // Facebook helpers, with the building level added as a string parameter.
            FirebaseHelper.FireSpendVirtualCurrency("money", _building.upgradeCosts.money, "upgradeBuilding", _building.type,
                new Dictionary<string, string> { { "level", _building.level.ToString() } }
            );

            FacebookHelper.FireSpendVirtualCurrencyMoney(_building.upgradeCosts.money, "upgradeBuilding", _building.type,
                new Dictionary<string, object> { { "level", _building.level.ToString() } }
            );
        }

    }
}
