// The host's commands, shared by the console program and the tests.
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Creates the first scene's object: one GameObject with LogoShow.</summary>
    public static void Start()
    {
        new GameObject("LogoShow").AddComponent<LogoShow>();
    }

    /// <summary>Runs one command (tap / key / wait / screen) and returns what it prints.</summary>
    public static string Execute(string line)
    {
        // Splitting drops empty entries, so repeated spaces are harmless; a blank or
        // whitespace-only line prints nothing.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        try
        {
            switch (w[0])
            {
                // A tap with no target passes an empty string, which Tap answers with its usage
                // text because there is no dot. Any words after the target become method
                // arguments.
                case "tap": return Tap(w.Length > 1 ? w[1] : "", w.Skip(2).ToArray());
                case "key":
                    // Key names parse case-insensitively, for example "key escape" gives
                    // KeyCode.Escape. One frame is then stepped so frame code runs with the key
                    // pressed.
                    Input.SimulateKeyDown(Enum.Parse<KeyCode>(w[1], true));
                    Engine.Step();
                    return "";
                // Seconds are parsed with the invariant culture, so "0.5" reads the same under any
                // locale. A missing argument throws, and the catch below prints the exception's
                // message.
                case "wait": Engine.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); return "";
                case "screen": return Screen();
                default: return "unknown command: " + w[0] + "\n";
            }
        }
        catch (Exception e)
        {
            // Reflection's Invoke wraps exceptions thrown by the tapped method; unwrapping prints
            // the game's own message instead.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            return e.Message + "\n";
        }
    }

    /// <summary>Calls a public method on the N-th active component of a type, as a tap on its button does.</summary>
    static string Tap(string target, string[] args)
    {
        // Splitting at the last dot keeps a namespace in the type name, so "Ns.Type.Method" looks
        // up "Ns.Type".
        int dot = target.LastIndexOf('.');
        if (dot < 0) return "usage: tap Type[#N].Method [arg ...]\n";
        string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
        int n = 1, hash = typeName.IndexOf('#');
        // A "#N" suffix picks the N-th active instance, counting from 1: "Foo#2.Bar" gives
        // typeName "Foo" and n = 2. Text after '#' that is not a number throws, and Execute
        // reports it.
        if (hash >= 0) { n = int.Parse(typeName.Substring(hash + 1)); typeName = typeName.Substring(0, hash); }
        Type type = FindType(typeName);
        if (type == null) return "no type " + typeName + "\n";
        // Skip with zero or a negative count skips nothing, so n below 1 also picks the first
        // instance.
        Component c = ActiveComponents(type).Skip(n - 1).FirstOrDefault();
        if (c == null) return "no active " + typeName + (n > 1 ? "#" + n : "") + "\n";
        // A public instance or static method qualifies if it has at least as many parameters as
        // arguments and every extra parameter is optional. The one with the fewest parameters
        // wins, so with one argument M(int) beats M(int, bool = false).
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(x => x.Name == method && x.GetParameters().Length >= args.Length
                && x.GetParameters().Skip(args.Length).All(p => p.IsOptional))
            .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
        if (m == null) return "no method " + typeName + "." + method + " with " + args.Length + " arguments\n";
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
            values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType, c) : ps[i].DefaultValue;
        // Static methods are invoked with no target, but the found component still serves as the
        // owner for child lookups.
        m.Invoke(m.IsStatic ? null : c, values);
        return "";
    }

    /// <summary>
    /// Strings pass through unchanged. Numbers use the invariant culture, bool.Parse accepts "true"
    /// in any case, and enum names parse case-insensitively.
    /// </summary>
    static object Convert(string arg, Type t, Component owner)
    {
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        if (t == typeof(string)) return arg;
        if (t == typeof(int)) return int.Parse(arg, inv);
        if (t == typeof(float)) return float.Parse(arg, inv);
        if (t == typeof(bool)) return bool.Parse(arg);
        if (t.IsEnum) return Enum.Parse(t, arg, true);
        // For a GameObject or component parameter, the word names a descendant of the tapped
        // component's object. A Toggle found this way is switched on before the call.
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
        {
            Transform child = FindChild(owner.transform, arg);
            if (child == null) throw new ArgumentException("no " + arg + " under " + owner.name);
            if (t == typeof(GameObject)) return child.gameObject;
            Component pc = child.gameObject.GetComponent(t);
            if (pc == null) throw new ArgumentException(arg + " has no " + t.Name);
            if (pc is Toggle toggle) toggle.isOn = true;
            return pc;
        }
        // Any other type goes through ChangeType. It throws when a string cannot be converted, and
        // the exception travels back to Execute.
        return System.Convert.ChangeType(arg, t, inv);
    }

    static Transform FindChild(Transform t, string name)
    {
        // A name containing a slash is a path resolved by Transform.Find. Otherwise a depth-first
        // search returns the first descendant with exactly that name, checking each child's
        // subtree before its next sibling.
        if (name.Contains('/')) return t.Find(name);
        foreach (Transform c in Children(t))
        {
            if (c.name == name) return c;
            Transform found = FindChild(c, name);
            if (found != null) return found;
        }
        return null;
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }

    /// <summary>
    /// Every loaded assembly is scanned for a Component type whose short or full name matches. A
    /// match in Assembly-CSharp returns at once; otherwise the first match found elsewhere is kept.
    /// </summary>
    static Type FindType(string name)
    {
        Type best = null;
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            // An assembly that fails to load some types still contributes the ones that did load.
            try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
            foreach (Type t in types)
                if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                {
                    if (a.GetName().Name == "Assembly-CSharp") return t;
                    best ??= t;
                }
        }
        return best;
    }

    /// <summary>Active components of a type (enabled, if behaviours) in hierarchy order.</summary>
    static IEnumerable<Component> ActiveComponents(Type type)
    {
        var found = new List<Component>();
        // The walk starts only from objects without a parent. They are copied into a list first,
        // so the walk works on a fixed set of roots.
        foreach (GameObject go in Engine.SceneObjects.Where(g => g.transform.parent == null).ToList())
            Collect(go.transform, type, found);
        return found;
    }

    static void Collect(Transform t, Type type, List<Component> found)
    {
        // An object that is not active itself cuts off its whole subtree, so its children are
        // never visited.
        if (!t.gameObject.activeSelf) return;
        foreach (Component c in t.gameObject.GetComponents(type))
            if (!(c is Behaviour b) || b.enabled) found.Add(c);
        foreach (Transform child in Children(t)) Collect(child, type, found);
    }

    /// <summary>Each shown window, top first, and under it every active Text in it.</summary>
    static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        // Names arrive top first. Each name is looked up as a type, and the first active instance
        // of that type supplies the texts.
        foreach (string name in UIManager.Instance.GetAllShowWindowInCache())
        {
            sb.Append(name).Append('\n');
            Type type = FindType(name);
            // A window whose type is not found, or that has no active instance, prints only its
            // name.
            Component window = type == null ? null : ActiveComponents(type).FirstOrDefault();
            if (window != null) Texts(window.transform, sb);
        }
        return sb.ToString();
    }

    static void Texts(Transform t, StringBuilder sb)
    {
        foreach (Transform c in Children(t))
        {
            // Inactive children and their subtrees are skipped. The window's own object is never
            // checked for a Text, only its descendants.
            if (!c.gameObject.activeSelf) continue;
            Text text = c.GetComponent<Text>();
            // Each text prints as two spaces, the object's name, a colon and the text.
            if (text != null && text.enabled) sb.Append("  ").Append(c.name).Append(": ").Append(text.text).Append('\n');
            Texts(c, sb);
        }
    }
}
