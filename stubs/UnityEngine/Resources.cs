// Stand-in for the Unity engine: Resources, read from the Resources folder next to the build output.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>TextAsset: the file at path with any extension, or null; Material, Sprite and other assets: a new named placeholder.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset))
            {
                string dir = Path.Combine(Root, Path.GetDirectoryName(path));
                if (!Directory.Exists(dir)) return null;
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return new TextAsset(File.ReadAllText(f));
                return null;
            }
            var o = (Object)Activator.CreateInstance(systemTypeInstance);
            o.name = Path.GetFileName(path);
            return o;
        }

        /// <summary>The text files directly in the folder.</summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            Array.ConvertAll(Directory.GetFiles(Path.Combine(Root, path)), f => (T)(Object)new TextAsset(File.ReadAllText(f)));
    }
}
