// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners only; a listener's exception propagates to the caller of Invoke.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] readonly List<Delegate> listeners = new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) listeners.Add(d); }
        protected Delegate[] Snapshot() => listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Unlike Unity's UnityEvent, this stub has no RemoveListener or RemoveAllListeners, so a
        /// listener stays for the event's lifetime.
        /// </summary>
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction d in Snapshot()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in Snapshot()) d(arg0); }
    }
}
