/*
 * Scroller row showing two achievement cards side by side: the left card is always filled, and the
 * right card is hidden when the row carries no second achievement, as in the last row of an
 * odd-length list.
 */
namespace prefabs.profile
{
    public class AchievementRowEntity : InfiniteScroller<AchievementScroller.Row>.Entry
    {
        public AchievementEntity left;
        public AchievementEntity right;

        public override void SetData(AchievementScroller.Row data)
        {
            left.SetData(data.left);

            if (data.right == null)
            {
                right.SetActive(false);
            }
            else
            {
                right.SetActive(true);
                right.SetData(data.right);
            }
        }
    }
}
