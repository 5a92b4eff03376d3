// Stand-in for UnityEngine's LayerMask: layer names to numbers, user layers numbered from 8 as first named.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            int layer = names.IndexOf(layerName);
            // Unknown names become new layers here, up to 32; Unity returns -1 for them.
            if (layer >= 0 || names.Count == 32) return layer;
            names.Add(layerName);
            return names.Count - 1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
