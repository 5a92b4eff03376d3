/*
 * Shared base holding a map region's ID and the Region mesh its controller colors.
 */
using UnityEngine;

namespace drataVio.map {
    public abstract class ARegionController : MonoBehaviour {
        public int regionID;
        public Region region;
    }
}
