// Stand-in for Unity's Resources: text assets and JSON views from Resources/ beside the program, placeholders for art (engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset => loaded;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };
        static readonly string[] imageExtensions = { ".png", ".jpg" };

        static Resources() { Engine.ResetHooks += ClearCache; }

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Forgets every loaded asset (Engine.Reset calls it).</summary>
        internal static void ClearCache() { lock (cache) cache.Clear(); ViewLoader.ClearTypes(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>The asset at path (no extension), cached per path and type; see the view rules in ViewLoader.</summary>
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            type ??= typeof(Object);
            path = Normalize(path);
            string key = type.FullName + "|" + path;
            lock (cache)
                if (cache.TryGetValue(key, out var hit) && hit != null) return hit;
            var asset = LoadUncached(path, type);
            if (asset is object) lock (cache) cache[key] = asset;
            return asset;
        }

        static string Normalize(string path)
        {
            path = path.Trim().Replace('\\', '/').TrimStart('/');
            string ext = Path.GetExtension(path).ToLowerInvariant();
            if (textExtensions.Contains(ext) || imageExtensions.Contains(ext)) path = path.Substring(0, path.Length - ext.Length);
            return path;
        }

        static string FindFile(string path, string[] extensions)
        {
            foreach (var ext in extensions)
            {
                string f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        static Object LoadUncached(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string textFile = FindFile(path, textExtensions);
            bool wantsGameObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (textFile != null && (wantsGameObject || type == typeof(Object)))
            {
                string json = File.ReadAllText(textFile);
                if (textFile.EndsWith(".json") && ViewLoader.IsView(json))
                {
                    if (type == typeof(GameObject)) return ViewLoader.Build(path, json);
                    var go = (GameObject)Load(path, typeof(GameObject));
                    return type == typeof(Object) ? go : go.GetComponent(type);
                }
            }
            if (textFile != null && (type == typeof(TextAsset) || type == typeof(Object)))
                return new TextAsset(File.ReadAllBytes(textFile)) { name = name };
            if (type == typeof(TextAsset)) return null;

            string imageFile = FindFile(path, imageExtensions);
            if (imageFile != null && (type == typeof(Sprite) || type.IsAssignableFrom(typeof(Texture2D))))
            {
                var tex = new Texture2D(2, 2) { name = name };
                tex.LoadImage(File.ReadAllBytes(imageFile));
                if (type != typeof(Sprite)) return tex;
                var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite;
            }
            return Placeholder(type, name);
        }

        /// <summary>A blank asset of the type: a GameObject asset (carrying T for a component type), or a new T.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return GameObject.CreateAsset(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Transform)) return null;
                var go = GameObject.CreateAsset(name);
                return type == typeof(RectTransform) ? go.AddComponent<RectTransform>() : go.AddComponent(type);
            }
            if (type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(64, 64) { name = name };
            if (type.IsAbstract) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>Loads at once: the request is done when returned.</summary>
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { loaded = Load(path, type) };

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        /// <summary>Every file directly in the folder (or the single asset at path) that loads as the type.</summary>
        public static Object[] LoadAll(string path, Type type)
        {
            path = Normalize(path ?? "");
            string dir = Path.Combine(Root, path);
            var names = Directory.Exists(dir)
                ? Directory.GetFiles(dir).Select(f => (path.Length > 0 ? path + "/" : "") + Path.GetFileNameWithoutExtension(f)).Distinct()
                : FindFile(path, textExtensions.Concat(imageExtensions).ToArray()) != null ? new[] { path } : new string[0];
            return names.Select(n => Load(n, type)).Where(o => o is object && type.IsInstanceOfType(o)).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
