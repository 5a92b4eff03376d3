using System.Collections.Generic;
using UnityEngine;

namespace scene
{
    /// <summary>
    /// The game's sprites by name (or id); the scene fills these tables when it loads.
    /// </summary>
    public static class ResourceHolder
    {
        public static readonly Dictionary<string, Sprite> resourcesWhiteNamed = new Dictionary<string, Sprite>();
        public static readonly Dictionary<string, Sprite> buildingWhiteNamed = new Dictionary<string, Sprite>();
        public static readonly Dictionary<string, Sprite> unitIconsNamed = new Dictionary<string, Sprite>();
        public static readonly Dictionary<string, Sprite> skinImagesNamed = new Dictionary<string, Sprite>();
        public static readonly Dictionary<string, Sprite> skinIconsNamed = new Dictionary<string, Sprite>();
        public static readonly Dictionary<string, Sprite> boosterIconsNamed = new Dictionary<string, Sprite>();
        public static readonly Dictionary<string, Sprite> premiumIconsNamed = new Dictionary<string, Sprite>();
        public static readonly Dictionary<string, Sprite> durationIconsNamed = new Dictionary<string, Sprite>();
        public static readonly Dictionary<string, Sprite> groupMemberStatusNamed = new Dictionary<string, Sprite>();
        public static readonly Dictionary<int, Sprite> achievementsNamed = new Dictionary<int, Sprite>();
        public static readonly Dictionary<int, Sprite> questsNamed = new Dictionary<int, Sprite>();
        public static readonly Dictionary<int, Sprite> ranksNamed = new Dictionary<int, Sprite>();
    }
}
