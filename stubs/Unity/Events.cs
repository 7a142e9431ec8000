// Stand-in of UnityEngine.Events: UnityEvent with its listeners. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps each event's listeners in one list of delegates; Invoke calls them in order over a
    /// snapshot, so changes made during a call apply to the next one.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() { listeners.Clear(); }
        /// <summary>
        /// Counts every listener, including those added by AddListener, unlike Unity, where this
        /// counts only persistent listeners set in the Inspector.
        /// </summary>
        public int GetPersistentEventCount() { return listeners.Count; }

        // Instantiate's copy: listeners on a component of the copied hierarchy point at the copy.
        internal void CopyFrom(UnityEventBase source, Func<object, object> map)
        {
            foreach (Delegate d in source.listeners)
            {
                object target = d.Target == null ? null : map(d.Target);
                listeners.Add(ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke()
        {
            foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
