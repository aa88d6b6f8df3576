// Stand-in for Unity's UnityEngine.Object: fake null, Destroy, Instantiate (engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && IsNull(this));
        public override int GetHashCode() => instanceId;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is GameObject || obj is Component) Engine.ScheduleDestroy(obj, t);
            else obj.destroyed = true;
        }

        /// <summary>The first active scene object or component of the type.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) return g;
                foreach (var c in go.components) if (c is T t && !c.destroyed) return t;
            }
            return null;
        }

        // ---- instantiation: a deep copy of the GameObject hierarchy, references inside it pointing at the copies ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Clone(original, parent, instantiateInWorldSpace);

        static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                // Objects outside a GameObject get a shallow MemberwiseClone here, so their
                // reference fields are shared with the original; Unity's Instantiate copies their
                // serialized data instead.
                var copy = (Object)original.MemberwiseClone();
                copy.instanceId = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(GameObject src, GameObject dst)>();
            GameObject root = CloneTree(srcRoot, null, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (var (src, dst) in pairs)
                for (int i = 0; i < src.components.Count; i++)
                    CopyFields(src.components[i], dst.components[i], map);
            if (parent != null) root.transform.SetParentRaw(parent, worldStays);
            bool asset = parent != null && parent.gameObject.isAsset;
            foreach (var (_, dst) in pairs) { dst.isAsset = asset; if (!asset) Engine.Register(dst); }
            if (!asset && root.activeInHierarchy) Engine.Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(GameObject, GameObject)> pairs)
        {
            var dst = GameObject.CreateShell(src.name, src.transform.GetType());
            dst.activeSelf = src.activeSelf; dst.tag = src.tag;
            map[src] = dst; map[src.transform] = dst.transform;
            pairs.Add((src, dst));
            for (int i = 1; i < src.components.Count; i++)
            {
                var sc = src.components[i];
                var dc = (Component)Activator.CreateInstance(sc.GetType(), true);
                dc.go = dst;
                dst.components.Add(dc);
                map[sc] = dc;
            }
            if (parent != null) dst.transform.AttachRaw(parent);
            foreach (var child in src.transform.children) CloneTree(child.gameObject, dst.transform, map, pairs);
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabledFlag = sb.enabledFlag;
            foreach (var f in FieldsToCopy(src.GetType()))
            {
                f.SetValue(dst, MapValue(f.GetValue(src), map, f.DeclaringType.Assembly != engineAssembly, depth));
            }
        }

        /// <summary>Engine types: all their fields; game types: serialized ones (public or [SerializeField]).</summary>
        static FieldInfo[] FieldsToCopy(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var cached)) return cached;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                     && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    bool engine = t.Assembly == engineAssembly;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !IsSerializable(f.FieldType))) continue;
                        list.Add(f);
                    }
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Assembly == engineAssembly || t.IsDefined(typeof(SerializableAttribute));
            return !t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition && t.IsDefined(typeof(SerializableAttribute), false)
                   && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static object MapValue(object v, Dictionary<Object, Object> map, bool user, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            // UnityEvent fields come out as fresh, empty events, whereas Unity's Instantiate
            // copies their persistent listeners into the clone.
            if (v is UnityEventBase) return Activator.CreateInstance(t, true);
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(MapValue(a.GetValue(i), map, user, depth), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(MapValue(e, map, user, depth));
                return l;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
                return Activator.CreateInstance(t, v);
            // Past seven nested levels the copy keeps the original plain object, so both share it,
            // whereas Unity gives the clone its own instances of serialized plain objects.
            if (user && depth < 7 && IsSerializable(t))
            {
                var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                var n = ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }
    }
}
