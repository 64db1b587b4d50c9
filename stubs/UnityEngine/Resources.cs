// Stand-in for the Unity engine: Resources.Load from the Resources folder copied beside the build.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json" };

        // A text file gives a TextAsset; anything else a blank Sprite placeholder.
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, name + ".*"))
                {
                    if (Array.IndexOf(TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    {
                        return new TextAsset(File.ReadAllText(file)) { name = name };
                    }
                }
            }
            return new Sprite { name = name };
        }
    }
}
