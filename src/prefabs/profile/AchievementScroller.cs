/*
 * Infinite scroller whose entries are pairs of achievements; ToRows packs a flat achievement array
 * into two-per-row Row values for it.
 */
using static drataVio.models.Constants;

namespace prefabs.profile
{
    public class AchievementScroller : InfiniteScroller<AchievementScroller.Row>
    {
        public static Row[] ToRows(Achievement[] acvs)
        {
            // With 5 achievements this allocates 3 rows, and the loop fills rows 0 and 1 with
            // items (0, 1) and (2, 3), leaving i at 4; an empty array yields zero rows.
            var rows = new Row[(acvs.Length + 1) / 2];
            var i = 0;
            var half = acvs.Length / 2;

            for (int j = 0, count = half; j < count; j++, i += 2)
            {
                rows[j] = new Row(acvs[i], acvs[i + 1]);
            }

            // i equals Length - 1 only for an odd count, so the leftover item gets a row of its
            // own with a null right side.
            if (i == acvs.Length - 1)
            {
                rows[half] = new Row(acvs[i]);
            }

            return rows;
        }

        public struct Row
        {
            public readonly Achievement left;
            public readonly Achievement right;

            public Row(Achievement left, Achievement right = null)
            {
                this.left = left;
                this.right = right;
            }
        }
    }
}
