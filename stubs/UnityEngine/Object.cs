// Stand-in of the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform): only what the game's scripts call, with the
// engine behaviour they rely on. The frame loop and scenes are in EngineHost.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives objects Unity's null semantics, where a destroyed object equals null, and keeps the
    /// object tree. A GameObject holds its components with the Transform always first. It reports
    /// creation, added components and activation changes to EngineHost so that Awake, OnEnable and
    /// OnDisable fire.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        internal bool markedForDestroy;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o == null); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects can be instantiated here: passing a component throws an
            // InvalidCastException, whereas Unity clones the component's GameObject and returns
            // the copied component.
            return (T)(Object)EngineHost.Clone((GameObject)(Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject clone = EngineHost.Clone((GameObject)(Object)original, position, rotation);
            return (T)(Object)clone;
        }

        public static void Destroy(Object obj) { EngineHost.Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { EngineHost.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            // The root of the tree is kept even when a child or its component is passed, whereas
            // Unity keeps only root objects and logs a warning for any other.
            go.transform.root.gameObject.persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool persistent;
        internal bool asset;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.go = this;
            this.components.Add(t);
            EngineHost.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            Collect(subtree);
            bool[] before = subtree.ConvertAll(g => g.activeInHierarchy).ToArray();
            activeSelfValue = value;
            for (int i = 0; i < subtree.Count; i++)
            {
                if (subtree[i].activeInHierarchy != before[i])
                {
                    EngineHost.ActivationChanged(subtree[i], !before[i]);
                }
            }
        }

        internal void Collect(List<GameObject> into)
        {
            into.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(into);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            EngineHost.ComponentAdded(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name) { return EngineHost.FindObject(g => g.name == name); }

        public static GameObject FindWithTag(string tag) { return EngineHost.FindObject(g => g.tag == tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.FindObjects(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

        internal void CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = false;
            c.started = false;
            c.destroyed = false;
            owner.Attach(c);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    EngineHost.Call(this, value ? EngineHost.OnEnableCallback : EngineHost.OnDisableCallback);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the named method, private ones too, after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) { EngineHost.Invoke(this, methodName, time); }
    }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>Parent's position plus localPosition: parents neither rotate nor scale here.</summary>
        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Transform parent { get { return parentValue; } }

        public int childCount { get { return children.Count; } }

        internal Transform root { get { return parentValue == null ? this : parentValue.root; } }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = parentValue == null ? new Vector3(1f, 1f, 1f) : parentValue.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
