// Stand-in for UnityEngine.Events (no Unity here): UnityEvent keeps runtime listeners and calls them in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialised in Unity, so a copy made by Instantiate starts without them.
        [NonSerialized] List<Delegate> m_Calls;

        protected void Add(Delegate call) { (m_Calls ??= new List<Delegate>()).Add(call); }
        protected void Remove(Delegate call) { m_Calls?.Remove(call); }
        public void RemoveAllListeners() { m_Calls = null; }
        protected Delegate[] Calls() { return m_Calls == null ? Array.Empty<Delegate>() : m_Calls.ToArray(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in Calls()) ((UnityAction)d)(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0); }
    }
}
