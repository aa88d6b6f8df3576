using System;
using System.Collections.Generic;

/// <summary>Global event bus keyed by any enum value; handlers are matched by delegate equality.</summary>
public static class GlobalEvent
{
	private class Listener
	{
		public EventHandle handle;
		public bool isUseOnce;
	}

	private static readonly Dictionary<Enum, List<Listener>> events = new Dictionary<Enum, List<Listener>>();

	/// <summary>Adds a handler once per type; a once-handler is removed after its first call.</summary>
	public static void AddEvent(Enum type, EventHandle handle, bool isUseOnce = false)
	{
		if (!events.TryGetValue(type, out List<Listener> list)) events[type] = list = new List<Listener>();
		if (!list.Exists(l => l.handle == handle)) list.Add(new Listener { handle = handle, isUseOnce = isUseOnce });
	}

	public static void RemoveEvent(Enum type, EventHandle handle)
	{
		if (events.TryGetValue(type, out List<Listener> list)) list.RemoveAll(l => l.handle == handle);
	}

	/// <summary>Calls the handlers on a copy of the list, so handlers may add or remove handlers.</summary>
	public static void DispatchEvent(Enum type, params object[] args)
	{
		if (!events.TryGetValue(type, out List<Listener> list)) return;
		foreach (Listener l in list.ToArray())
		{
			if (!list.Contains(l)) continue;
			if (l.isUseOnce) list.Remove(l);
			l.handle(args);
		}
	}
}
