/*
 * Searches groups by a trimmed term and shows the matches in a scroller, switching between
 * loading, list and no-data states. A search runs every time the page is enabled, using whatever
 * the field holds, including an empty term. It also runs on a button click or on Enter, unless the
 * length check has disabled the button.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group
{
    public class GroupSearchPage : AFullscreenSubpage
    {
        public GroupListScroller groupListScroller;
        public GameObject loadingHint;
        public GameObject noDataHint;

        public InputField searchInput;
        public Button searchButton;

        public GroupPageController parent;
        
        private void OnEnable()
        {
            Search();
        }

        public override string GetTitle()
        {
            return "";
        }

        public void OnSearchInputValueChanged()
        {
            var q = searchInput.text.Trim();
            // The button's interactable state doubles as the validity flag that OnStartSearchClick
            // checks, so an out-of-range term cannot start a search from Enter either.
            searchButton.interactable = q.CheckLength(0, 31);
        }

        public void OnSearchInputEndEdit()
        {
            // Only a trailing "\n" counts as Enter here; an edit ended by losing focus leaves
            // inputString without it and does not search.
            if (Input.inputString.EndsWith("\n"))
            {
                OnStartSearchClick();
            }
        }

        public void OnStartSearchClick()
        {
            if (!searchButton.interactable)
            {
                return;
            }

            scene.audio.Sound.BUTTON.Play();
            Search();
        }
        
        private void Search()
        {
            var searchTerm = searchInput.text.Trim();
            
            // Hiding the previous list first means stale results never show during the request.
            loadingHint.SetActive(true);
            groupListScroller.SetActive(false);
            noDataHint.SetActive(false);

            new SearchGroup(new ActionButton(searchButton), searchTerm, 0)
                .Run(result =>
                {
                    loadingHint.SetActive(false);
                    // An empty result array shows the no-data hint and leaves the scroller hidden.
                    if (result.groups.Length == 0)
                    {
                        noDataHint.SetActive(true);
                        return;
                    }

                    groupListScroller.SetData(result.groups, result.chunkSize, searchTerm);
                    groupListScroller.SetActive(true);
                });
        }
    }
}
