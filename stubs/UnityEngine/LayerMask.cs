// Stand-in for UnityEngine.LayerMask (the engine is absent here): a real 32-bit layer mask with a name table.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Layer names by index; empty slots are unnamed. Unity's built-in layers are filled in,
        // and the driver names the project's own through Engine.NameLayer.
        internal static string[] layerNames = new string[32]
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
        };

        // Bit n set means layer n is included.
        public int value;

        // Index of the named layer, or -1 if no layer has that name.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return Array.IndexOf(layerNames, layerName);
        }

        // Mask with a bit for each named layer; unknown names are skipped.
        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string name in names)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }
}
