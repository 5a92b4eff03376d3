/*
 * Opens the fullscreen shop on its coins page. When low coins is flagged, it also adds the shop
 * tutorial step and shows the tutorial.
 */
using drataVio.core;
using prefabs;
using UnityEngine.Assertions;
using drataVio.models.types;
using prefabs.shop;
using drataVio.town;
using drataVio.tutorial;
using UnityEngine;
using RSG;
using Newtonsoft.Json;

namespace scene.ui
{
    public class OverlayController : MonoBehaviour
    {
        public void ShowCoinShop(bool showLowCoins = false)
        {
            Fullscreen.Show<Shop>(p => p.ShowPage("coins"));
            if (showLowCoins)
            {
                Feedback
                    .AddTutorialStep(Tutorial.ShopStep())
                    .MaybeShowTutorial();
            }
        }
    }
}
