/*
 * Handles a building upgrade click by choosing one of three requests. It pays coins to finish a
 * pending next entry, or buys missing resources and running jobs with coins and starts the
 * upgrade, or upgrades directly. The UpgradeButton2 overload simply forwards its inner Button.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine.UI;

namespace prefabs
{
    public static class BuildingHelper
    {

        public static void HandleUpgrade(UpgradeButton2 btnUpgrade, Town.Building model)
        {
            HandleUpgrade(btnUpgrade.button, model);
        }

        public static void HandleUpgrade(Button btnUpgrade, Town.Building model)
        {
            // Clicks from a button that is not interactable or is inactive are ignored, with no
            // sound.
            if (!btnUpgrade.interactable || !btnUpgrade.gameObject.activeSelf)
            {
                return;
            }

            Sound.BUTTON.Play();

            Town.NextEntry next = model.GetNext();
            // A pending next entry takes priority: the dialog offers to finish it for its
            // completion coins, and no upgrade starts here.
            if (next != null)
            {
                Dialog.ConfirmBuy<DefaultResult>(next.GetCompletionCoins(),
                    new FinishNext(new ActionButton(btnUpgrade), next.nextID)
                );
                return;
            }

            // One coin offer covers missing upgrade resources and current jobs together; for
            // example, 30 upgrade coins plus 20 job coins give a 50-coin price.
            int upgradeCoins = BuyAndStart.GetCoinsForCost(model.upgradeCosts);
            int jobCoins = Models.town.GetJobCoins();
            int sumCoins = upgradeCoins + jobCoins;
            if (sumCoins > 0)
            {
                string title = Models.i18n.Get("buyAndStart.building.title");
                string message = string.Empty;
                if (jobCoins > 0)
                {
                    message = Models.i18n.Get("buyAndStart.building.job");
                }
                if (upgradeCoins > 0)
                {
                    // The money still missing, formatted with group separators, so that 1500 shows
                    // as 1,500 in an en-US culture.
                    int toBuy = model.upgradeCosts.money - Models.town.wares.money;
                    // The resources sentence is placed before the jobs sentence, and the price
                    // line is appended after a line break.
                    message = Models.i18n.Get("buyAndStart.building.resources", "num", toBuy.ToString("N0")) + " " + message;
                }
                message = message + "\n" + Models.i18n.Get("buy.confirm.text", "price", sumCoins.ToString("N0"));
                Dialog.ConfirmBuy<DefaultResult>(
                    sumCoins,
                    new BuyAndStartBuilding(new ActionButton(btnUpgrade), model, sumCoins),
                    title, message
                );
                return;
            }

            // Reached only when no coins are needed and no next entry is pending.
            new UpgradeBuilding(new ActionButton(btnUpgrade), model).Run();
        }
    }
}
