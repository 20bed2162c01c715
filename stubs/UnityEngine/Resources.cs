// Stand-in for the Unity engine: Resources, read from the Resources folder next to the build output.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>TextAsset: the file at path with any extension, or null; Material, Sprite and other assets: a new named placeholder.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
            {
                string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
                if (!Directory.Exists(dir)) return null;
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return Text(f);
                return null;
            }
            var o = (Object)Activator.CreateInstance(systemTypeInstance);
            o.name = Path.GetFileName(path);
            return o;
        }

        /// <summary>The text files directly in the folder, sorted by name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir) && typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                string[] files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files) list.Add((T)(Object)Text(f));
            }
            return list.ToArray();
        }

        static TextAsset Text(string file) => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
    }
}
