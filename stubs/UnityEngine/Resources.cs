// Stand-in for UnityEngine's Resources: reads text assets from the Resources folder beside the program;
// other assets are blank, and LoadAll gives one per file of a folder.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>One blank asset per file of the folder Resources/&lt;path&gt;, named after the file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir)) return new T[0];
            return Array.ConvertAll(Directory.GetFiles(dir, "*.png"), file => (T)Load(Path.Combine(path, Path.GetFileNameWithoutExtension(file)), typeof(T)));
        }

        /// <summary>A TextAsset from Resources/&lt;path&gt;.json|.txt|.bytes (null if none); other assets are blank.</summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }
}
