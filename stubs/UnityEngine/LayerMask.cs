// Stand-in for the Unity engine: LayerMask; layers 0-7 are Unity's built-in ones, the game's own come from
// ProjectSettings/Layers.txt beside the build (lines "<index> <name>").
using System;
using System.IO;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static string[] _layers;

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Layers, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        private static string[] Layers
        {
            get
            {
                if (_layers == null)
                {
                    _layers = new string[32];
                    _layers[0] = "Default";
                    _layers[1] = "TransparentFX";
                    _layers[2] = "Ignore Raycast";
                    _layers[4] = "Water";
                    _layers[5] = "UI";
                    // Unity takes layer names from the project's tag and layer settings. Here, if
                    // this file is absent, only the built-in names are known, so NameToLayer gives
                    // -1 for every game layer and GetMask leaves that layer out.
                    string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
                    foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                    {
                        string[] parts = line.Trim().Split(' ', 2);
                        if (parts.Length == 2 && int.TryParse(parts[0], out int layer) && layer >= 8 && layer < 32)
                        {
                            _layers[layer] = parts[1].Trim();
                        }
                    }
                }
                return _layers;
            }
        }
    }
}
