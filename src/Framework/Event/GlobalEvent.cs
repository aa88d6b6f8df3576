using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global event bus keyed by any enum value; handlers are matched by delegate equality.
/// </summary>
public static class GlobalEvent
{
    private class Listener
    {
        public EventHandle handle;
        public bool isUseOnce;
    }

    private static readonly Dictionary<Enum, List<Listener>> events = new Dictionary<Enum, List<Listener>>();

    /// <summary>Adds a handler; the same handler is added once per type. A once-handler is removed after its first call.</summary>
    public static void AddEvent(Enum type, EventHandle handle, bool isUseOnce = false)
    {
        if (type == null || handle == null) return;
        List<Listener> list;
        if (!events.TryGetValue(type, out list))
            events[type] = list = new List<Listener>();
        if (list.Exists(l => l.handle == handle)) return;
        list.Add(new Listener { handle = handle, isUseOnce = isUseOnce });
    }

    public static void RemoveEvent(Enum type, EventHandle handle)
    {
        List<Listener> list;
        if (type != null && events.TryGetValue(type, out list))
            list.RemoveAll(l => l.handle == handle);
    }

    public static void RemoveEvent(Enum type)
    {
        if (type != null) events.Remove(type);
    }

    public static void RemoveAllEvent()
    {
        events.Clear();
    }

    /// <summary>Calls every handler of the type on a copy of the list, so handlers may add or remove handlers.</summary>
    public static void DispatchEvent(Enum type, params object[] args)
    {
        List<Listener> list;
        if (type == null || !events.TryGetValue(type, out list)) return;
        foreach (Listener l in list.ToArray())
        {
            if (!list.Contains(l)) continue;
            if (l.isUseOnce) list.Remove(l);
            try
            {
                l.handle(args);
            }
            catch (Exception e)
            {
                Debug.LogError("GlobalEvent " + type + ": " + e);
            }
        }
    }
}
