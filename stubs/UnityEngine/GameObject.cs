// Stand-in for Unity's UnityEngine.GameObject (engine stand-in).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>Stand-in: a prefab asset outside the scene (no lifecycle calls); children of an asset are assets.</summary>
        internal bool isAsset;
        public bool activeSelf { get; internal set; } = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, components) { }

        GameObject(string name, bool asset, params Type[] types)
        {
            this.name = name;
            isAsset = asset;
            bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            components.Add(rect ? new RectTransform { go = this } : new Transform { go = this });
            if (!asset) Engine.Register(this);
            foreach (var t in types) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        /// <summary>Unregistered shell used by Instantiate while it builds a copy.</summary>
        internal static GameObject CreateShell(string name, Type transformType) => new GameObject(transformType, name);
        GameObject(Type transformType, string name)
        {
            this.name = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.go = this;
            components.Add(t);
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
        public bool CompareTag(string t) => tag == t;

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return null;
            if (type == typeof(RectTransform)) return ToRectTransform();
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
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
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        public Component[] GetComponents(Type type) => components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var all = new List<Component>();
            Collect(type, includeInactive, all, true);
            return all.Count > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var all = new List<Component>();
            Collect(typeof(T), includeInactive, all, false);
            return all.ConvertAll(c => (T)(object)c).ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var all = new List<Component>();
            Collect(type, includeInactive, all, false);
            return all.ToArray();
        }
        void Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !ActiveChain) return;
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) { into.Add(c); if (firstOnly) return; }
            foreach (var child in transform.ChildList)
            {
                child.gameObject.Collect(type, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.ActiveChain) { var c = t.gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var all = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.ActiveChain) all.AddRange(t.gameObject.GetComponents<T>());
            return all.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var mb in GetComponentsInChildren<MonoBehaviour>(false)) any |= mb.gameObject.DeliverTo(mb, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (var t = transform; t != null; t = t.parent) any |= t.gameObject.Deliver(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }
        bool Deliver(string methodName, object value)
        {
            bool any = false;
            foreach (var c in components.ToArray()) if (c is MonoBehaviour mb) any |= DeliverTo(mb, methodName, value);
            return any;
        }
        internal bool DeliverTo(MonoBehaviour mb, string methodName, object value)
        {
            var m = Engine.FindMethod(mb.GetType(), methodName, value);
            if (m == null) return false;
            Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        // ---- finding ----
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
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.SceneObjects) if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.SceneObjects) if (go.activeInHierarchy && go.tag == tag) list.Add(go);
            return list.ToArray();
        }
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
