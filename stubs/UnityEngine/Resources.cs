// Stand-in for Unity's Resources: text assets and JSON views from Resources/ beside the program, placeholders for art (engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };

        /// <summary>Forgets every loaded asset (Engine.Reset calls it).</summary>
        internal static void ClearCache() { lock (cache) cache.Clear(); ViewLoader.ClearTypes(); }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>The asset at path (no extension), cached per path and type.</summary>
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            path = path.Trim().Replace('\\', '/').TrimStart('/');
            if (Array.IndexOf(textExtensions, Path.GetExtension(path).ToLowerInvariant()) >= 0) path = Path.ChangeExtension(path, null);
            string key = type.FullName + "|" + path;
            lock (cache)
                if (cache.TryGetValue(key, out var hit) && hit != null) return hit;
            var asset = LoadUncached(path, type);
            if (asset is object) lock (cache) cache[key] = asset;
            return asset;
        }

        /// <summary>A view (JSON with "components" or "children") for a GameObject or component type, a TextAsset, else a placeholder.</summary>
        static Object LoadUncached(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1), file = null;
            foreach (var ext in textExtensions)
                if (file == null && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ext)))
                    file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
            if (file != null && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object)))
            {
                string json = File.ReadAllText(file);
                if (file.EndsWith(".json") && ViewLoader.IsView(json))
                {
                    if (type == typeof(GameObject)) return ViewLoader.Build(path, json);
                    var go = (GameObject)Load(path, typeof(GameObject));
                    return type == typeof(Object) ? go : go.GetComponent(type);
                }
            }
            if (file != null && (type == typeof(TextAsset) || type == typeof(Object)))
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            return type == typeof(TextAsset) ? null : Placeholder(type, name);
        }

        /// <summary>A blank asset of the type: a GameObject asset (carrying T for a component type), or a new T.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return GameObject.CreateAsset(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Transform)) return null;
                var go = GameObject.CreateAsset(name);
                return go.AddComponent(type);
            }
            if (type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(64, 64) { name = name };
            if (type.IsAbstract) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}
