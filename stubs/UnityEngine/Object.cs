// Stand-in for the Unity engine (UnityEngine.dll): objects, components and behaviours with Unity's
// lifecycle. The host loop that runs them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0f) { Host.QueueDestroy(obj, t); }

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject can be cloned here; a component throws an InvalidCastException,
            // where Unity clones its whole object and returns the copied component.
            return Prefab.Instantiate((GameObject)original);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)Host.Find(typeof(T)); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Prefab asset;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) Host.Register(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.Activate(this, value);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) found.Add(t);
            foreach (Transform child in go.transform)
                Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            // Nothing is reported when no behaviour has the method, unlike Unity's default
            // RequireReceiver, and it is sent even to an inactive object, which Unity skips.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Host.Call(c, methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // Only the parent's position is added here; Unity also applies the parent's rotation
            // and scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        // Keeps the world position, as Unity's parent setter does.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// A root returns 0 here; Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                    Host.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Host.Routine> routines = new List<Host.Routine>();
        internal readonly List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

        // Runs at once up to the first yield, as in Unity.
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Routine r = new Host.Routine { body = routine };
            routines.Add(r);
            Host.Resume(this, r);
        }

        public void StopCoroutine(IEnumerator routine) { routines.RemoveAll(r => r.body == routine); }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
