/*
 * Fills two lists from one war's member stats, sorted by points descending. Members of
 * groupWar.group go to myMembers and all others to opponentMembers.
 */
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using UnityEngine.UI;

namespace prefabs.group
{
    /// <summary>
    /// Every member's figures of one clan war, own clan first, best first.
    /// </summary>
    public class GroupWarDetailsPageController : FullscreenWindow
    {
        public LayoutGroup myMembers;
        public LayoutGroup opponentMembers;
        public GroupWarInfoMemberStatsEntry entryPrefab;

        private GOPool<GroupWarInfoMemberStatsEntry> _pool;
        private bool _useFeedbackController;

        public void Init(GetGroupWarInfo.GroupWarInfo groupWar, bool useFeedbackController)
        {
            _useFeedbackController = useFeedbackController;
            // The pool is created on the first Init and reused by later calls, with each refill
            // placed between Mark and Trim.
            _pool ??= GOPool.Create(entryPrefab);
            _pool.Mark();
            foreach (var m in groupWar.members.OrderByDescending(m => m.points))
                _pool.AddTo(m.groupID == groupWar.group.groupID ? myMembers : opponentMembers).SetData(m);
            _pool.Trim();
        }

        public override bool IsFeedback()
        {
            // Returns the flag given to the last Init.
            return _useFeedbackController;
        }
    }
}
