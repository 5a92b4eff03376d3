/*
 * Fixed map tints for region, sector and happening states, built from byte channels through
 * Color32 and shared as read-only statics.
 */
using UnityEngine;

namespace drataVio.map {
    /// <summary>
    /// Tints of the map's regions and sectors by state.
    /// </summary>
    public static class MapColors {
        /// <summary>
        /// Alpha 0 makes the default region fully transparent, so unmarked regions show no tint.
        /// </summary>
        public static readonly Color defaultRegion = new Color32(0xFF, 0xFF, 0xFF, 0x00);
        /// <summary>
        /// The region and sector tints reuse the RGB of VikColor's blue, green, red and gold at
        /// lower alphas.
        /// </summary>
        public static readonly Color currentRegion = new Color32(0x01, 0xAD, 0xEF, 0x60);
        public static readonly Color conqueredRegion = new Color32(0x8C, 0xC6, 0x3F, 0x40);
        public static readonly Color challengeRegion = new Color32(0xF5, 0xC2, 0x42, 0x50);
        public static readonly Color groupWarRegion = new Color32(0x9B, 0x59, 0xB6, 0x50);

        public static readonly Color freeSector = new Color32(0xFF, 0xFF, 0xFF, 0x20);
        public static readonly Color battledSector = new Color32(0xE8, 0x3A, 0x2E, 0x80);
        public static readonly Color conqueredSector = new Color32(0x8C, 0xC6, 0x3F, 0x80);
        public static readonly Color conqueredByMe = new Color32(0x01, 0xAD, 0xEF, 0x80);
        /// <summary>
        /// This equals conqueredSector, so a clan-held sector looks like any conquered sector.
        /// </summary>
        public static readonly Color conqueredByGroup = new Color32(0x8C, 0xC6, 0x3F, 0x80);
        /// <summary>
        /// This equals battledSector.
        /// </summary>
        public static readonly Color conqueredByOpponent = new Color32(0xE8, 0x3A, 0x2E, 0x80);

        public static readonly Color happeningDefault = new Color32(0xFF, 0xFF, 0xFF, 0x20);
        public static readonly Color happeningWarmup = new Color32(0xF5, 0xC2, 0x42, 0x60);
        public static readonly Color happeningActive = new Color32(0xE8, 0x3A, 0x2E, 0x60);
        public static readonly Color happeningCooldown = new Color32(0x80, 0x80, 0x80, 0x60);
    }
}
