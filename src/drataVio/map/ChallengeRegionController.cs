/*
 * Opens the Challenge screen fullscreen when this region is clicked.
 */
using prefabs;

namespace drataVio.map {
    public class ChallengeRegionController : ARegionController {

        public void HandleClick() {
            Fullscreen.Show<Challenge>();
        }

    }
}
