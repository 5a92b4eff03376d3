/*
 * Outpost region with an extra icon group: the robbery countdown is set from the outpost sector,
 * and the ware icon shows only while no sector exists.
 */
using drataVio.core;
using models.types;
using UnityEngine;
using drataVio.models;
using scene;

namespace drataVio.map {
    public class OutpostRegionController : RegionController {
        public GameObject iconsContainer;
        public RobberyCountdown robberyCountdown;
        public SpriteRenderer wareIcon;

        public void AdjustIcons(Map.OutpostSector outpostSector) {
            robberyCountdown.Init(outpostSector);
            wareIcon.SetActive(outpostSector == null);
        }

        public void SetIconsActive(bool active) {
            iconsContainer.SetActive(active);
        }
    }
}
