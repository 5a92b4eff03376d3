// Host program (Unity's part): what the clan screen's prefab holds beyond its fields: its sub-pages
// with their tabs, the edit page's inputs shared with its form, which method each button calls,
// the number of emblem signs, the HUD's clan button and fixed labels.
using System.Linq;
using DefaultNamespace;
using prefabs;
using prefabs.group;
using UnityEngine;
using UnityEngine.UI;
using static player.SceneWiring;

namespace player
{
    public static class ClanScene
    {
        private const int Signs = 12;

        public static void Build()
        {
            for (int sign = 1; sign <= Signs; sign++) _ = scene.ResourceHolder.logoGroupSignsNamed[sign];
            var sidebar = scene.ui.UiController.headUpDisplay.main.sidebar;
            On(sidebar, "groupButton", "OnGroupClick");
            Label(sidebar, "groupButton/label", "Clan");

            var clan = Program.Find("Fullscreen").GetComponent<Fullscreen>().pages.OfType<GroupPageController>().First();
            On(clan, "closeButton", "OnCloseClick");
            var edit = Page<GroupEditPage>(clan, "myGroup", "My clan");
            On(edit, "saveButton", "OnSubmitClick");
            On(edit, "deleteButton", "OnDeleteGroupClick");
            // The form's fields are the page's own inputs.
            edit.editForm.nameInput = Shared(edit, "nameInputField", edit.editForm.nameInput);
            edit.editForm.tagInput = Shared(edit, "tagInputField", edit.editForm.tagInput);
            edit.editForm.profileTextInput = Shared(edit, "profileInputField", edit.editForm.profileTextInput);
            Editor(edit.logoEditor);
            var search = Page<GroupSearchPage>(clan, "search", "Search");
            // In Unity a persistent listener is stored in the prefab, and
            // UnityEventTools.AddPersistentListener, which adds one, is editor-only and takes the
            // event and a delegate rather than a target and a method name as here.
            search.searchInput.onValueChanged.AddPersistentListener(search, "OnSearchInputValueChanged");
            On(search, "searchButton", "OnStartSearchClick");
            On(search.groupListScroller.prefab, "", "OnClick");
            Label(search, "loadingHint", "Searching...");
            Label(search, "noDataHint", "No clan found.");
            var wars = Page<GroupWarsPage>(clan, "wars", "Wars");
            On(wars.listScroller.prefab, "result", "OnResultClick");
            var fullscreen = Program.Find("Fullscreen").GetComponent<Fullscreen>().pages;
            var overview = fullscreen.OfType<GroupWarOverviewPageController>().First();
            On(overview, "detailsButton", "OnShowDetailsClick");
            // An ended war's result badges: their sprites for the game's language.
            foreach (var badges in new[] { "localizedVictoryIcons", "localizedDefeatIcons" })
                Set(overview, badges, new[] { new Sprite { name = "en" } });
            fullscreen.OfType<GroupWarDetailsPageController>().First().entryPrefab.gameObject.SetActive(false);
            var create = Page<GroupCreatePage>(clan, "create", "Create");
            On(create, "createButton", "OnSubmitClick");
            On(create, "randomLogoButton", "OnRandomLogoClick");
            Editor(create.logoEditor);
        }

        /// <summary>A sub-page under the clan screen, hidden, with its tab.</summary>
        private static T Page<T>(GroupPageController clan, string name, string tab) where T : AFullscreenSubpage
        {
            var go = new GameObject(name + "Page");
            go.SetActive(false);
            go.transform.SetParent(clan.transform, false);
            var page = go.AddComponent<T>();
            typeof(T).GetField("parent")?.SetValue(page, clan);
            SceneLoader.Wire(page);
            var item = new GameObject(name + "Tab").AddComponent<NavItem>();
            item.transform.SetParent(clan.navigation.transform, false);
            item.payload = go;
            SceneLoader.Wire(item);
            item.SetPressed(false);
            Label(item, "label", tab);
            clan.navigation.navItems = clan.navigation.navItems.Append(item).ToArray();
            return page;
        }

        private static void Editor(GroupLogoEditor editor)
        {
            foreach (var layer in new MonoBehaviour[] { editor.groupSignLayer, editor.signColorLayer, editor.shieldColorLayer })
            {
                On(layer, "nextButton", "OnShowNextClick");
                On(layer, "previousButton", "OnShowPreviousClick");
            }
        }

        /// <summary>The page's private input replaces the form's own one, which goes.</summary>
        private static InputField Shared(GroupEditPage page, string field, InputField own)
        {
            var input = (MyInputField)typeof(GroupEditPage).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
            Object.DestroyImmediate(own.gameObject);
            return input;
        }
    }
}
