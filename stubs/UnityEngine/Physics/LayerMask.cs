// Engine stand-in: UnityEngine.LayerMask. The project's layer table is not shipped: the built-in layers keep their
// numbers and each other layer name gets the next free user layer (8..31) the first time it is asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        static int nextUserLayer = 8;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (!layers.TryGetValue(layerName, out int layer))
            {
                if (nextUserLayer > 31) return -1;
                layers[layerName] = layer = nextUserLayer++;
            }
            return layer;
        }
    }
}
