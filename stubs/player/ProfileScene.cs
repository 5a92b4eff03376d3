// Host program (Unity's part): what the profile and ranking prefabs hold beyond their fields: the HUD
// avatar, which method each button calls, the rankings' tabs and their fixed labels.
using System.Linq;
using prefabs;
using prefabs.profile;
using prefabs.rankings;
using prefabs.ui.hud;
using scene;
using UnityEngine;
using UnityEngine.UI;
using static player.SceneWiring;

namespace player
{
    public static class ProfileScene
    {
        private static readonly string[] Rankings = { "hof", "groupHof", "battle" };
        private static readonly System.Collections.Generic.Dictionary<string, string> Labels =
            new System.Collections.Generic.Dictionary<string, string> { ["hof"] = "Hall of fame", ["groupHof"] = "Clans", ["battle"] = "Battles" };

        public static void Build()
        {
            var avatar = SceneLoader.Create<HudAvatar>("hudAvatar");
            avatar.transform.SetParent(scene.ui.UiController.headUpDisplay.main.transform, false);
            On(avatar, "", "OnClick");

            var pages = Program.Find("Fullscreen").GetComponent<Fullscreen>().pages;
            var profile = pages.OfType<MyProfilePageController>().First();
            On(profile, "achievementsButton", "OnAchievementsClick", "Achievements");
            On(profile, "avatarButton", "OnAvatarClick", "Avatar");
            On(profile, "rankingsButton", "OnRankingsClick", "Rankings");
            On(profile, "closeButton", "OnCloseClick", "Close");

            var achievements = pages.OfType<AchievementsPageController>().First();
            On(achievements, "backButton", "OnBackButtonClick", "Back");

            var avatarPage = pages.OfType<AvatarPageController>().First();
            On(avatarPage.avatarChange, "previousButton", "OnPreviousAvatarClick", "<");
            On(avatarPage.avatarChange, "nextButton", "OnNextAvatarClick", ">");
            On(avatarPage.avatarChange, "saveButton", "OnAvatarChangeClick", "Change face");
            On(avatarPage, "saveButton", "OnSaveClick", "Save");
            On(avatarPage, "backButton", "OnBackClick", "Back");
            On(avatarPage.itemPrefab, "", "OnClick");

            var ranking = pages.OfType<RankingPageController>().First();
            On(ranking, "closeButton", "OnCloseClick", "Close");
            Label(ranking.preview.button.transform, "Show details");
            // The ranking pages sit inside the rankings page, which they fill.
            ranking.pages = new ARankingPage[] { Page<HofPage>(ranking), Page<RankingPage>(ranking) };
            ranking.nav.navItems = Rankings.Select(type =>
            {
                var item = SceneLoader.Create<NavItem>(type);
                item.transform.SetParent(ranking.nav.transform, false);
                item.payload = item.gameObject;
                item.gameObject.AddComponent<RankingNavItem>().rankingType = type;
                item.Register(ranking.nav);
                Label(item.transform, Labels[type]);
                return item;
            }).ToArray();
        }

        private static T Page<T>(RankingPageController parent) where T : ARankingPage
        {
            var page = new GameObject(typeof(T).Name).AddComponent<T>();
            page.transform.SetParent(parent.transform, false);
            page.parent = parent;
            return page;
        }

        /// <summary>The button at owner/path (owner itself for ""; made if missing) calls owner's method.</summary>
        private static void On(Component owner, string path, string method, string label = null)
        {
            SceneWiring.On(owner, path, method);
            if (label != null) Label(Child(owner.transform, path).transform, label);
        }

        private static void Label(Transform button, string text)
        {
            var go = new GameObject("label");
            go.transform.SetParent(button, false);
            go.AddComponent<Text>().text = text;
        }
    }
}
