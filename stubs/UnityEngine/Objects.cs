// Stand-in for UnityEngine's object model (no Unity here): Object (with Unity's null for destroyed objects), GameObject,
// Component, Behaviour, MonoBehaviour and the inspector attributes. The life cycle and Instantiate's copy are in Engine.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        int _id = ++s_NextId;
        string _name = "";
        internal bool _destroyed;   // by Host.Reset

        public virtual string name { get => _name; set => _name = value; }
        public override int GetHashCode() => _id;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && _destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a._destroyed, bn = b is null || b._destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // The game copies only GameObjects (prefabs).
        public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true, _hidden;
        readonly Transform _transform;

        public GameObject(string name)
        {
            this.name = name;
            _transform = new RectTransform { _go = this };
            _components.Add(_transform);
            Engine.AllObjects.Add(this);
        }

        public Transform transform => _transform;
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                    if (!t._go._activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        // Scenes are not written: a missing concrete component is added (and wakes as Unity's would).
        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (!c._destroyed && c is T found) return found;
            return Engine.CanAutoAdd(typeof(T)) ? (T)(object)Engine.AddComponent(this, typeof(T)) : default;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in _components)
                if (!c._destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        // Only what exists (nothing is added).
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._components)
                if (!c._destroyed && c is T t) list.Add(t);
            foreach (Transform child in go._transform._children)
                Collect(child._go, list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
                foreach (Component c in t._go._components)
                    if (!c._destroyed && c is T found) return found;
            return default;
        }
    }

    public abstract class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject => _go;
        public Transform transform => _go.transform;
        public override string name { get => _go.name; set => _go.name = value; }

        public T GetComponent<T>() => _go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);

        internal virtual void Attached() { }
    }

    public abstract class Behaviour : Component
    {
        internal bool _enabled = true;

        // The game switches only colliders, which get no messages.
        public bool enabled { get => _enabled; set => _enabled = value; }

        public bool isActiveAndEnabled => _enabled && _go.activeInHierarchy;
    }

    // Awake, OnEnable, Start (also as IEnumerator), FixedUpdate, Update, LateUpdate, OnApplicationQuit,
    // OnApplicationPause(bool) and OnMouseUp are found by name at any visibility, as Unity does.
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _onEnabled, _started;
        internal Action _fixedUpdate, _update, _lateUpdate;
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
}
