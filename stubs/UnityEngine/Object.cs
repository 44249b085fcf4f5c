// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour, ScriptableObject). Plain state only; UnityPlayer.cs drives the life cycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { if (obj) UnityPlayer.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) { UnityPlayer.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj) { }
        public static Object Instantiate(Object original) { return UnityPlayer.Clone(original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = UnityPlayer.Clone(original);
            (copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform).position = position;
            return copy;
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    public class ScriptableObject : Object { }

    public class Component : Object
    {
        internal GameObject go;

        public override string name { get { return go.name; } set { go.name = value; } }
        public Transform transform { get { return go.transform; } }
        public GameObject gameObject { get { return go; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (go != null && go.activeInHierarchy && awoken) UnityPlayer.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return UnityPlayer.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)UnityPlayer.Call(this, methodName));
        }

        public void Invoke(string methodName, float time) { UnityPlayer.invokes.Add(new UnityPlayer.Pending(this, methodName, Time.time + time)); }
        public void StopAllCoroutines() { UnityPlayer.StopCoroutines(this); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset;
        private readonly Transform _transform;

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            UnityPlayer.roots.Add(this);
        }

        internal GameObject(string name, bool asset) : this(name)
        {
            this.asset = asset;
            if (asset) UnityPlayer.roots.Remove(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            if (!value) UnityPlayer.Deactivating(this);
            active = value;
            if (value && !was && activeInHierarchy) UnityPlayer.Activated(this);
        }

        public static GameObject Find(string name)
        {
            foreach (Component c in UnityPlayer.AllComponents())
            {
                if (c is Transform && c.go.name == name) return c.go;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour) UnityPlayer.Send(c, methodName, value);
            }
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : Vector3.Add(_parent.position, localPosition); }
            set { localPosition = _parent == null ? value : Vector3.Add(value, Vector3.Scale(_parent.position, -1)); }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                bool was = go.activeInHierarchy;
                if (_parent != null) _parent.children.Remove(this); else UnityPlayer.roots.Remove(go);
                _parent = value;
                if (_parent != null) _parent.children.Add(this); else if (!go.asset) UnityPlayer.roots.Add(go);
                if (!was && go.activeInHierarchy) UnityPlayer.Activated(go);
            }
        }
    }
}
