/*
 * Lists the player's group wars with a stats header. Enabling the page only subscribes to
 * Group.Changed, so the list loads only when that event fires while the page is active. Each
 * refresh first shows the loading hint and re-initialises the stats from the model. It then
 * fetches the wars and shows either the list or the no-data hint.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.group
{
    public class GroupWarsPage : AFullscreenSubpage
    {
        public GroupWarListScroller listScroller;
        public GameObject loadingHint;
        public GameObject noDataHint;
        public GroupWarInfo stats;
        
        private void OnEnable()
        {
            Group.Changed += Refresh;
        }

        private void OnDisable()
        {
            Group.Changed -= Refresh;
        }
        
        public override string GetTitle()
        {
            return drataVio.models.profiles.GroupHelpers.GroupText(Models.group);
        }

        private void Refresh()
        {
            // Hides the old list while loading, so a refresh never shows stale rows next to new
            // stats.
            loadingHint.SetActive(true);
            listScroller.SetActive(false);
            noDataHint.SetActive(false);
            stats.Init(Models.group);
            new GetGroupWars()
                .Run(result =>
                    {
                        loadingHint.SetActive(false);
                        // An empty result shows the no-data hint and keeps the list hidden.
                        if (result.groupWars.Length == 0)
                        {
                            noDataHint.SetActive(true);
                            return;
                        }

                        listScroller.SetData(result.groupWars);
                        listScroller.SetActive(true);
                    }
                );
        }
    }
}
