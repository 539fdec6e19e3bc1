using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow
{
    public delegate void Callback<T>(T arg1);
    public delegate void Callback<T, U>(T arg1, U arg2);

    //what an event carries
    public class CEventObj
    {
        public Vector3 StartPos;
        public int GatherTypeAnim; //GatherType: 0 coin, 1 gem
        public BigInteger _Money;
        public bool iShow;
        public int partIndex;
    }

    //the event bus: listeners by key, called with the key and the event's object
    public static class CEventMonitor<T>
    {
        private static readonly Dictionary<string, List<Callback<string, T>>> _listeners = new Dictionary<string, List<Callback<string, T>>>();

        public static void AddKeyEventListener(string key, Callback<string, T> listener)
        {
            List<Callback<string, T>> list;
            if (!_listeners.TryGetValue(key, out list))
                _listeners[key] = list = new List<Callback<string, T>>();
            list.Add(listener);
        }

        public static void DisPatchEvent(string key, T obj = default(T))
        {
            List<Callback<string, T>> list;
            if (!_listeners.TryGetValue(key, out list))
                return;
            foreach (Callback<string, T> listener in list.ToArray())
                listener(key, obj);
        }

        //a new game in the same process starts without the old objects' listeners
        public static void Clear()
        {
            _listeners.Clear();
        }
    }

    //the same bus, under the names the game's other half uses
    public class CommonFlowEventMonitor
    {
        public static readonly CommonFlowEventMonitor _ins = new CommonFlowEventMonitor();

        public void AddDBKeyEventListener(string key, Callback<string, CEventObj> listener)
        {
            CEventMonitor<CEventObj>.AddKeyEventListener(key, listener);
        }

        public void DispatchDBEvent(string key, CEventObj obj = null)
        {
            CEventMonitor<CEventObj>.DisPatchEvent(key, obj);
        }
    }
}
