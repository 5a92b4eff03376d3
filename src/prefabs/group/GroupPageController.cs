using System.Linq;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group
{
    /// <summary>
    /// The clan screen. Its tabs are NavItems whose payload is an AFullscreenSubpage; the shown
    /// page gives the title. The own clan's pages need a clan, the create page needs none.
    /// </summary>
    public class GroupPageController : FullscreenWindow, INavigationChangeListener
    {
        public NavItemGroup navigation;
        public Text title;
        private NavItem _current;

        private void Awake()
        {
            navigation.Register(this);
        }

        /// <summary>
        /// Opens on the own clan, or on the search for a user without one.
        /// </summary>
        private void OnEnable()
        {
            if (Models.user.hasGroup)
            {
                ShowMyGroup();
            }
            else
            {
                Show(navigation.navItems.First(i => Page(i) is GroupSearchPage));
            }
            Feedback.AddTutorialStep(drataVio.tutorial.Tutorial.ClanTentReadyStep()).AddTutorialStep(drataVio.tutorial.Tutorial.GroupNoClanTentStep()).MaybeShowTutorial();
            Group.Changed += RefreshTitle;
        }

        private void OnDisable()
        {
            Group.Changed -= RefreshTitle;
        }

        /// <summary>The open page's title follows the clan, e.g. after a rename.</summary>
        private void RefreshTitle()
        {
            title.text = Page(_current).GetTitle();
        }

        public void ShowMyGroup()
        {
            Show(navigation.navItems.First(i => Page(i) is GroupEditPage));
        }

        public void OnNavigationChange(NavigationEvent evt)
        {
            var page = Page(evt.currentItem);
            var allowed = page is GroupSearchPage || (page is GroupCreatePage) != Models.user.hasGroup;
            if (!allowed)
            {
                evt.Cancel();
                return;
            }

            Show(evt.currentItem);
        }

        private void Show(NavItem item)
        {
            foreach (var other in navigation.navItems.Where(i => i != item))
            {
                Page(other).SetState(false);
            }

            _current = item;
            navigation.SetCurrent(item);
            Page(item).SetState(true);
            title.text = Page(item).GetTitle();
        }

        private static AFullscreenSubpage Page(NavItem item)
        {
            return item.GetPayloadAs<AFullscreenSubpage>();
        }
    }
}
