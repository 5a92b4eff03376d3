// Host program (Unity's part): the shop's coins page under the shop's pages, the HUD coins' button, the version label, and
// a fresh store and push service for each start.
using System.Linq;
using prefabs;
using prefabs.shop;
using prefabs.shop.page;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace player
{
    public static class ShopScene
    {
        public static void Build()
        {
            UnityPurchasing.Reset();
            UTNotifications.Manager.Reset();
            var shop = Program.Find("Fullscreen").GetComponent<Fullscreen>().pages.OfType<Shop>().First();
            var coins = new GameObject("coins");
            coins.SetActive(false);
            coins.transform.SetParent(shop.pages, false);
            var page = coins.AddComponent<CoinsPage>();
            SceneLoader.Wire(page);
            page.prefab.gameObject.SetActive(false);
            // The HUD's coins open the coin shop.
            SceneWiring.On(scene.ui.UiController.headUpDisplay.main.resources, "coinsButton", "OnCoinsClick");

            var version = new GameObject("VersionText");
            version.SetActive(false);
            version.AddComponent<Text>();
            version.AddComponent<scene.VersionText>();
            version.SetActive(true);
        }
    }
}
