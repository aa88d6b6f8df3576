// Stand-in for Unity's UnityEngine.GameObject (engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>Stand-in: a prefab asset outside the scene (no lifecycle calls); children of an asset are assets.</summary>
        internal bool isAsset;
        public bool activeSelf { get; internal set; } = true;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, false) { }
        GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            components.Add(new Transform { go = this });
            if (!asset) Engine.Register(this);
        }
        /// <summary>Unregistered shell used by Instantiate while it builds a copy.</summary>
        internal static GameObject CreateShell(string name, Type transformType)
        {
            var g = new GameObject(name, true);
            if (transformType == typeof(RectTransform)) g.components[0] = new RectTransform { go = g };
            return g;
        }
        /// <summary>Stand-in: a GameObject that is a prefab asset (not in the scene; AddComponent runs no Awake).</summary>
        internal static GameObject CreateAsset(string name) => new GameObject(name, true);

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        internal bool ActiveChain => activeSelf && (transform.parent == null || transform.parent.gameObject.ActiveChain);
        public bool activeInHierarchy => !isAsset && !destroyed && ActiveChain;

        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) { if (value) Engine.Activate(this); else Engine.Deactivate(this); }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return null;
            if (type == typeof(RectTransform)) return ToRectTransform();
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in rc.types)
                    if (GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy) Engine.ActivateComponent(c);
            return c;
        }

        RectTransform ToRectTransform()
        {
            if (transform is RectTransform r) return r;
            var old = transform;
            var rt = new RectTransform { go = this };
            rt.TakeOver(old);
            components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        public Component[] GetComponents(Type type) => components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T GetComponentInChildren<T>()
        {
            var all = new List<Component>();
            Collect(typeof(T), false, all, true);
            return all.Count > 0 ? (T)(object)all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var all = new List<Component>();
            Collect(typeof(T), includeInactive, all, false);
            return all.ConvertAll(c => (T)(object)c).ToArray();
        }
        void Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !ActiveChain) return;
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) { into.Add(c); if (firstOnly) return; }
            foreach (var child in transform.children)
            {
                child.gameObject.Collect(type, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }

        /// <summary>Calls that method (any visibility, no argument or one fitting the value) on every MonoBehaviour here.</summary>
        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            bool any = false;
            foreach (var c in components.ToArray())
            {
                var m = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), methodName, value) : null;
                if (m == null) continue;
                Engine.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                any = true;
            }
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>An active scene object by name or "a/b" path.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy || go.name != parts[0] || (rooted && go.transform.parent != null)) continue;
                if (parts.Length == 1) return go;
                var t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.SceneObjects) if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
    }
}
