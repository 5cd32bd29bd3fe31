// Stand-in for the Unity engine (UnityEngine): objects, components, lifecycle and coroutines; no renderer.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>Engine state of a built-in component that Instantiate does not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCloneAttribute : Attribute
    {
    }

    public class Object
    {
        string m_name = string.Empty;
        internal bool m_destroyed;
        internal bool m_destroying;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        internal static bool IsAlive(Object o)
        {
            return o is not null && !o.m_destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x);
            bool yAlive = IsAlive(y);
            // Two distinct destroyed objects compare equal here; in Unity a destroyed object
            // equals null, but two distinct objects, destroyed or not, are never equal.
            if (!xAlive || !yAlive)
            {
                return !xAlive && !yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public override bool Equals(object other)
        {
            // Reference equality only, so Equals(null) on a destroyed object is false here;
            // Unity's Equals follows its == and gives true in that case.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Instantiate(original, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c)
            {
                go = c.m_gameObject;
            }
            if (go is null)
            {
                return;
            }
            // Marks the root of any object, child or not; Unity applies DontDestroyOnLoad only to
            // root objects and components on them, and for a child it warns and does nothing.
            go.root.m_keepOnLoad = true;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            foreach (GameObject go in Engine.s_objects)
            {
                if (go.m_destroyed || (!includeInactive && !go.m_activeInHierarchy))
                {
                    continue;
                }
                if (go is T g)
                {
                    return g;
                }
                foreach (Component c in go.m_components)
                {
                    if (c is T t)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.s_objects)
            {
                if (go.m_destroyed || (!includeInactive && !go.m_activeInHierarchy))
                {
                    continue;
                }
                if (go is T g)
                {
                    found.Add(g);
                }
                foreach (Component c in go.m_components)
                {
                    if (c is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_activeInHierarchy;
        internal bool m_keepOnLoad;
        internal string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Transform())
        {
            m_activeInHierarchy = true;
        }

        /// <summary>Starts inactive in hierarchy; Instantiate activates the finished clone.</summary>
        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            m_transform = transform;
            AttachComponent(transform);
            Engine.s_objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag that is not defined in the
        /// project's tag list is set.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return m_activeInHierarchy; } }

        internal GameObject root
        {
            get
            {
                Transform t = m_transform;
                while (t.m_parent is not null)
                {
                    t = t.m_parent;
                }
                return t.m_gameObject;
            }
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public void SetActive(bool value)
        {
            // A destroyed object is ignored silently here; Unity throws a
            // MissingReferenceException when a destroyed object is used.
            if (m_destroyed || m_destroying || m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            Transform parent = m_transform.m_parent;
            SetHierarchyActive(value && (parent is null || parent.m_gameObject.m_activeInHierarchy));
        }

        internal void SetHierarchyActive(bool active)
        {
            if (m_activeInHierarchy == active || (active && m_destroying))
            {
                return;
            }
            m_activeInHierarchy = active;
            foreach (Component c in m_components.ToArray())
            {
                if (m_activeInHierarchy != active)
                {
                    return;
                }
                if (!c.m_destroyed)
                {
                    c.OnHierarchyActive(active);
                }
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (m_activeInHierarchy != active)
                {
                    return;
                }
                GameObject go = child.m_gameObject;
                go.SetHierarchyActive(active && go.m_activeSelf);
            }
        }

        internal void AttachComponent(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            c.OnAttach();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return m_transform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (m_activeInHierarchy)
            {
                c.OnHierarchyActive(true);
            }
            return c;
        }

        void ReplaceTransform(Transform t)
        {
            Transform old = m_transform;
            t.m_localPosition = old.m_localPosition;
            t.m_localRotation = old.m_localRotation;
            t.m_localScale = old.m_localScale;
            t.m_parent = old.m_parent;
            t.m_children = old.m_children;
            foreach (Transform child in t.m_children)
            {
                child.m_parent = t;
            }
            if (t.m_parent is not null)
            {
                List<Transform> siblings = t.m_parent.m_children;
                siblings[siblings.IndexOf(old)] = t;
            }
            t.m_gameObject = this;
            m_components[0] = t;
            m_transform = t;
            old.m_destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>Self first, then the children depth-first; inactive ones included.</summary>
        public T GetComponentInChildren<T>()
        {
            // Unity's GetComponentInChildren without includeInactive skips objects that are not
            // active in hierarchy, unlike this one.
            T found = GetComponent<T>();
            if (found is not null)
            {
                return found;
            }
            foreach (Transform child in m_transform.m_children)
            {
                found = child.m_gameObject.GetComponentInChildren<T>();
                if (found is not null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Send(methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Send(methodName, value, true, options);
        }

        void Send(string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (m_activeInHierarchy)
            {
                foreach (Component c in m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_destroyed && Engine.SendTo(mb, methodName, value, hasValue))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public override string name
        {
            get { return m_gameObject is null ? base.name : m_gameObject.name; }
            set
            {
                if (m_gameObject is null)
                {
                    base.name = value;
                }
                else
                {
                    m_gameObject.name = value;
                }
            }
        }

        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }

        internal virtual void OnAttach()
        {
        }

        internal virtual void OnDetach()
        {
        }

        internal virtual void OnHierarchyActive(bool active)
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                OnEnabledChanged();
            }
        }

        internal virtual void OnEnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal Engine.BehaviourInfo m_info;
        internal Action m_update;
        internal bool m_awoken;
        internal bool m_live;
        internal bool m_started;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine is null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (m_destroyed || m_gameObject is null || !m_gameObject.m_activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            m_coroutines.Add(c);
            Engine.s_coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.m_done = true;
            m_coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines)
            {
                c.m_done = true;
            }
            m_coroutines.Clear();
        }

        internal override void OnAttach()
        {
            m_info = Engine.InfoOf(GetType());
        }

        internal override void OnHierarchyActive(bool active)
        {
            if (active)
            {
                if (!Engine.Building)
                {
                    WakeUp();
                }
            }
            else
            {
                Disable();
                StopAllCoroutines();
            }
        }

        internal override void OnEnabledChanged()
        {
            if (!m_awoken || !m_gameObject.m_activeInHierarchy)
            {
                return;
            }
            if (m_enabled)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }

        /// <summary>Awake once, then OnEnable if enabled; safe to call again.</summary>
        internal void WakeUp()
        {
            if (m_destroyed || !m_gameObject.m_activeInHierarchy)
            {
                return;
            }
            if (!m_awoken)
            {
                m_awoken = true;
                Engine.Call(this, m_info.Awake);
            }
            if (m_enabled && !m_destroyed && m_gameObject.m_activeInHierarchy)
            {
                Enable();
            }
        }

        void Enable()
        {
            if (m_live)
            {
                return;
            }
            m_live = true;
            Engine.AddLive(this);
            Engine.Call(this, m_info.OnEnable);
        }

        internal void Disable()
        {
            if (!m_live)
            {
                return;
            }
            m_live = false;
            Engine.RemoveLive(this);
            Engine.Call(this, m_info.OnDisable);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal double m_wait;
        internal Coroutine m_waitFor;
        internal int m_frame;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    /// <summary>Keeps local position, rotation and scale; world values go through the parent chain.</summary>
    public class Transform : Component
    {
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public int childCount { get { return m_children.Count; } }
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

        public Vector3 position
        {
            get { return m_parent is null ? m_localPosition : m_parent.LocalToWorld(m_localPosition); }
            set { m_localPosition = m_parent is null ? value : m_parent.WorldToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_parent is null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        /// <summary>World position and lossy scale in one walk up the parent chain.</summary>
        internal void GetWorld(out Vector3 worldPosition, out Vector3 worldScale)
        {
            worldPosition = m_localPosition;
            worldScale = m_localScale;
            for (Transform t = m_parent; t is not null; t = t.m_parent)
            {
                worldPosition = t.m_localPosition + t.m_localRotation * Vector3.Scale(t.m_localScale, worldPosition);
                worldScale = Vector3.Scale(t.m_localScale, worldScale);
            }
        }

        internal Vector3 LocalToWorld(Vector3 point)
        {
            Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
            return m_parent is null ? p : m_parent.LocalToWorld(p);
        }

        internal Vector3 WorldToLocal(Vector3 point)
        {
            Vector3 p = m_parent is null ? point : m_parent.WorldToLocal(point);
            return Vector3.Divide(Quaternion.Inverse(m_localRotation) * (p - m_localPosition), m_localScale);
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here; Unity
            // throws a UnityException for a child out of bounds.
            return m_children[index];
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation)
        {
            if (m_parent is null)
            {
                m_localPosition += m_localRotation * translation;
            }
            else
            {
                position += rotation * translation;
            }
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (parent is not null && parent.m_destroyed)
            {
                parent = null;
            }
            if (ReferenceEquals(parent, m_parent))
            {
                return;
            }
            for (Transform t = parent; t is not null; t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: '" + name + "' cannot become a child of its own child.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (m_parent is not null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = parent;
            if (parent is not null)
            {
                parent.m_children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                m_localScale = parent is null ? worldScale : Vector3.Divide(worldScale, parent.lossyScale);
            }
            GameObject go = m_gameObject;
            go.SetHierarchyActive(go.m_activeSelf && (parent is null || parent.m_gameObject.m_activeInHierarchy));
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }
    }
}
