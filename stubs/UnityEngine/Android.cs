// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass: calls go by reflection to the .NET type of that full name (engine stand-in).
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        internal readonly Type type;
        internal readonly object target;
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            type = FindType(className);
            if (type == null) { Debug.LogWarning("AndroidJava: no class " + className); return; }
            try { target = Activator.CreateInstance(type, Unwrap(args ?? new object[0])); }
            catch (Exception e) { Debug.LogWarning("AndroidJava: cannot create " + className + ": " + (e.InnerException ?? e).Message); }
        }
        internal AndroidJavaObject(Type type, object target, string className) { this.type = type; this.target = target; this.className = className; }

        internal static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(name, false);
                if (t != null) return t;
            }
            return null;
        }

        static object[] Unwrap(object[] args) => Array.ConvertAll(args, a => a is AndroidJavaObject j ? j.target : a);

        object Invoke(string method, object[] args, bool isStatic)
        {
            if (type == null) { Debug.LogWarning("AndroidJava: no class " + className + " for " + method); return null; }
            args = Unwrap(args ?? new object[0]);
            foreach (var m in type.GetMethods(Any))
            {
                if (m.Name != method || !m.IsStatic && (isStatic || target == null)) continue;
                var ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                var conv = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++) ok = TryConvert(args[i], ps[i].ParameterType, out conv[i]);
                if (!ok) continue;
                try { return m.Invoke(m.IsStatic ? null : target, conv); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            }
            Debug.LogWarning("AndroidJava: no method " + method + " (" + args.Length + " args) on " + className);
            return null;
        }

        static bool TryConvert(object value, Type to, out object result)
        {
            result = value;
            if (value == null) return !to.IsValueType;
            if (to.IsInstanceOfType(value)) return true;
            try { result = Convert.ChangeType(value, to); return true; } catch { return false; }
        }

        static T Wrap<T>(object value)
        {
            if (value is T same) return same;
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
                return value == null ? default : (T)(object)new AndroidJavaObject(value.GetType(), value, value.GetType().FullName);
            if (value == null) return default;
            try { return (T)Convert.ChangeType(value, typeof(T)); }
            catch { Debug.LogWarning("AndroidJava: cannot convert " + value.GetType().Name + " to " + typeof(T).Name); return default; }
        }

        object Member(string name, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var f = type?.GetField(name, flags);
            if (f != null) return f.GetValue(isStatic ? null : target);
            var p = type?.GetProperty(name, flags);
            if (p != null) return p.GetValue(isStatic ? null : target);
            Debug.LogWarning("AndroidJava: no field " + name + " on " + className);
            return null;
        }
        void SetMember(string name, object value, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            value = value is AndroidJavaObject j ? j.target : value;
            var f = type?.GetField(name, flags);
            if (f != null) { f.SetValue(isStatic ? null : target, value); return; }
            var p = type?.GetProperty(name, flags);
            if (p != null) p.SetValue(isStatic ? null : target, value);
            else Debug.LogWarning("AndroidJava: no field " + name + " on " + className);
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args, false);
        public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(methodName, args, false));
        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args, true);
        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(methodName, args, true));
        public T Get<T>(string fieldName) => Wrap<T>(Member(fieldName, false));
        public void Set<T>(string fieldName, T val) => SetMember(fieldName, val, false);
        public T GetStatic<T>(string fieldName) => Wrap<T>(Member(fieldName, true));
        public void SetStatic<T>(string fieldName, T val) => SetMember(fieldName, val, true);
        public IntPtr GetRawObject() => IntPtr.Zero;
        public IntPtr GetRawClass() => IntPtr.Zero;
        /// <summary>Stand-in: the .NET object behind this wrapper.</summary>
        public object Target => target;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindType(className), null, className)
        {
            if (type == null) Debug.LogWarning("AndroidJava: no class " + className);
        }
    }

    /// <summary>A .NET object handed to the device stand-in as a Java interface implementation.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null) { Debug.LogWarning("AndroidJavaProxy: no method " + methodName); return null; }
            var r = Engine.Call(this, m, args);
            return r == null ? null : r as AndroidJavaObject ?? new AndroidJavaObject(r.GetType(), r, r.GetType().FullName);
        }
    }
}
