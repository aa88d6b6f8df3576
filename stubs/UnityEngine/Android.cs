// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass: calls go by reflection to the .NET type of that full name (engine stand-in).
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly Type type;
        readonly object target;
        readonly string className;

        internal AndroidJavaObject(Type type, object target, string className) { this.type = type; this.target = target; this.className = className; }

        /// <summary>The public method of that name whose parameters take the arguments (converted); missing: a warning, default.</summary>
        object Invoke(string method, object[] args)
        {
            if (type == null) { Debug.LogWarning("AndroidJava: no class " + className + " for " + method); return null; }
            args = Array.ConvertAll(args ?? new object[0], a => a is AndroidJavaObject j ? j.target : a);
            foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                if (m.Name != method || !m.IsStatic && target == null) continue;
                var ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                var conv = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++) ok = TryConvert(args[i], ps[i].ParameterType, out conv[i]);
                if (!ok) continue;
                // An exception thrown by the called method is logged and gives null here, while
                // Unity raises an AndroidJavaException for an exception thrown on the Java side.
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
            if (value == null) return default;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value.GetType(), value, value.GetType().FullName);
            try { return (T)Convert.ChangeType(value, typeof(T)); }
            catch { Debug.LogWarning("AndroidJava: cannot convert " + value.GetType().Name + " to " + typeof(T).Name); return default; }
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(methodName, args));
        /// <summary>A public static field or property, wrapped.</summary>
        public T GetStatic<T>(string fieldName)
        {
            var f = type?.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            var p = f == null ? type?.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static) : null;
            // A missing field gives a warning and default here, while Unity throws an
            // AndroidJavaException.
            if (f == null && p == null) { Debug.LogWarning("AndroidJava: no field " + fieldName + " on " + className); return default; }
            return Wrap<T>(f != null ? f.GetValue(null) : p.GetValue(null));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindType(className), null, className)
        {
            // An unknown class only logs a warning here and every later call returns default,
            // while Unity's constructor throws an AndroidJavaException for a class it cannot find.
            if (type == null) Debug.LogWarning("AndroidJava: no class " + className);
        }

        static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(name, false);
                if (t != null) return t;
            }
            return null;
        }
    }
}
