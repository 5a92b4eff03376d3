/*
 * Closes the generic InfiniteScroller over GroupWarEntry as a concrete non-generic class, adding
 * no members of its own.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models.profiles;
using prefabs.group;
using scene.audio;
using UnityEngine.UI;
using static drataVio.core.actions.GetGroupWars;
using static drataVio.core.TimerController;
using static drataVio.models.profiles.GroupHelpers;

namespace prefabs
{
    public class GroupWarListScroller : InfiniteScroller<GroupWarEntry>
    {
    }
}
