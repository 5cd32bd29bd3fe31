// Stand-in for the Unity engine's player loop (UnityEngine): the host API that builds scenes and runs frames, plus lifecycle, coroutine, trigger and Instantiate machinery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Camera> s_cameras = new List<Camera>();
        internal static readonly List<Collider> s_colliders = new List<Collider>();

        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> s_pendingLoads = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly List<Exception> s_errors = new List<Exception>();
        static readonly List<MonoBehaviour> s_updaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        static MonoBehaviour[] s_updaterArray = new MonoBehaviour[0];
        static bool s_updatersDirty;
        static bool s_objectsDirty;
        static int s_building;
        static bool s_silent;
        static int s_frame;

        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        public static IReadOnlyList<GameObject> Objects
        {
            get
            {
                CompactObjects();
                return s_objects;
            }
        }

        public static List<Exception> Errors { get { return s_errors; } }

        internal static bool Building { get { return s_building > 0; } }

        /// <summary>
        /// Unity runs physics and trigger messages before Update, and it also calls FixedUpdate and
        /// LateUpdate. Here a frame is one fixed step of FrameTime that loads queued scenes, then
        /// runs Start, Update and coroutines, and only then checks triggers.
        /// </summary>
        public static void Step()
        {
            s_frame++;
            CompactObjects();
            Input.BeginFrame();
            LoadPendingScenes();
            RunStarts();
            RunUpdates();
            RunCoroutines();
            Physics.Step();
            Time.Advance();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Ends every object without calling its scripts, and puts the engine back to its first state.</summary>
        public static void Reset()
        {
            s_silent = true;
            try
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (!go.m_destroyed && go.m_transform.m_parent is null)
                    {
                        DestroyObject(go);
                    }
                }
            }
            finally
            {
                s_silent = false;
            }
            s_objects.Clear();
            s_objectsDirty = false;
            s_coroutines.Clear();
            s_cameras.Clear();
            s_colliders.Clear();
            s_updaters.Clear();
            s_updaterArray = new MonoBehaviour[0];
            s_updatersDirty = false;
            s_startQueue.Clear();
            s_pendingLoads.Clear();
            s_building = 0;
            Physics.Clear();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            s_errors.Clear();
        }

        static void CompactObjects()
        {
            if (s_objectsDirty)
            {
                s_objects.RemoveAll(go => go.m_destroyed);
                s_objectsDirty = false;
            }
        }

        internal static void QueueLoad(string name, LoadSceneMode mode)
        {
            s_pendingLoads.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
        }

        static void LoadPendingScenes()
        {
            if (s_pendingLoads.Count == 0)
            {
                return;
            }
            KeyValuePair<string, LoadSceneMode>[] loads = s_pendingLoads.ToArray();
            s_pendingLoads.Clear();
            foreach (KeyValuePair<string, LoadSceneMode> load in loads)
            {
                Action build;
                if (!s_scenes.TryGetValue(load.Key, out build))
                {
                    Debug.LogError("Scene '" + load.Key + "' couldn't be loaded because it has not been registered.");
                    continue;
                }
                if (load.Value == LoadSceneMode.Single)
                {
                    foreach (GameObject go in s_objects.ToArray())
                    {
                        if (!go.m_destroyed && go.m_transform.m_parent is null && !go.m_keepOnLoad)
                        {
                            DestroyObject(go);
                        }
                    }
                }
                s_building++;
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    Report(e);
                }
                finally
                {
                    s_building--;
                }
                WakeAll();
            }
        }

        /// <summary>Awake and OnEnable for every active object not yet woken, in creation order.</summary>
        static void WakeAll()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.m_activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!go.m_activeInHierarchy)
                    {
                        break;
                    }
                    if (c is MonoBehaviour mb)
                    {
                        mb.WakeUp();
                    }
                }
            }
        }

        static void RunStarts()
        {
            while (s_startQueue.Count > 0)
            {
                MonoBehaviour[] batch = s_startQueue.ToArray();
                s_startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.m_destroyed || mb.m_started || !mb.m_live)
                    {
                        continue;
                    }
                    mb.m_started = true;
                    if (Call(mb, mb.m_info.Start) is IEnumerator routine && mb.m_live)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        static void RunUpdates()
        {
            if (s_updatersDirty)
            {
                s_updaterArray = s_updaters.ToArray();
                s_updatersDirty = false;
            }
            foreach (MonoBehaviour mb in s_updaterArray)
            {
                if (mb.m_live && mb.m_started && !mb.m_destroyed)
                {
                    if (mb.m_update is null)
                    {
                        mb.m_update = (Action)Delegate.CreateDelegate(typeof(Action), mb, mb.m_info.Update);
                    }
                    try
                    {
                        mb.m_update();
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }
        }

        static void RunCoroutines()
        {
            int count = s_coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = s_coroutines[i];
                if (c.m_done || c.m_frame == s_frame)
                {
                    continue;
                }
                if (c.m_waitFor is not null)
                {
                    if (!c.m_waitFor.m_done)
                    {
                        continue;
                    }
                    c.m_waitFor = null;
                }
                else
                {
                    c.m_wait -= Time.deltaTime;
                    if (c.m_wait > 1e-6)
                    {
                        continue;
                    }
                }
                Advance(c);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        /// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
        internal static void Advance(Coroutine c)
        {
            c.m_frame = s_frame;
            bool more;
            try
            {
                more = c.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (c.m_done)
            {
                return;
            }
            if (!more)
            {
                c.m_done = true;
                c.m_owner.m_coroutines.Remove(c);
                return;
            }
            object yielded = c.m_routine.Current;
            c.m_wait = 0;
            c.m_waitFor = null;
            // Unity resumes a coroutine that yields WaitForEndOfFrame later in the same frame.
            // Here any yielded value other than WaitForSeconds, a Coroutine or an IEnumerator
            // resumes on the next frame's coroutine pass.
            if (yielded is WaitForSeconds wait)
            {
                c.m_wait = wait.m_seconds;
            }
            else if (yielded is Coroutine other)
            {
                c.m_waitFor = other;
            }
            else if (yielded is IEnumerator nested)
            {
                c.m_waitFor = c.m_owner.StartCoroutine(nested);
            }
        }

        internal static void AddLive(MonoBehaviour mb)
        {
            if (mb.m_info.Update is not null)
            {
                s_updaters.Add(mb);
                s_updatersDirty = true;
            }
            if (!mb.m_started)
            {
                s_startQueue.Add(mb);
            }
        }

        internal static void RemoveLive(MonoBehaviour mb)
        {
            if (mb.m_info.Update is not null)
            {
                s_updaters.Remove(mb);
                s_updatersDirty = true;
            }
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
            s_errors.Add(e);
        }

        /// <summary>Calls a script method; an exception is reported and swallowed.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo method, object[] args = null)
        {
            if (method is null || s_silent)
            {
                return null;
            }
            try
            {
                return method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        /// <summary>
        /// Unity's Object.Destroy waits until the end of the current frame before destroying the
        /// object. This stub destroys it at once, inside the call.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!Object.IsAlive(obj) || obj.m_destroying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            c.m_destroying = true;
            if (c is MonoBehaviour mb)
            {
                mb.Disable();
                mb.StopAllCoroutines();
                if (mb.m_awoken)
                {
                    Call(mb, mb.m_info.OnDestroy);
                }
            }
            c.m_destroyed = true;
            c.m_gameObject.m_components.Remove(c);
            c.OnDetach();
        }

        /// <summary>OnDisable for the live behaviours of the object and its children, then OnDestroy, then gone.</summary>
        static void DestroyObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
            {
                g.m_destroying = true;
            }
            go.SetHierarchyActive(false);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed)
                    {
                        Call(mb, mb.m_info.OnDestroy);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                    c.OnDetach();
                }
                g.m_destroyed = true;
                g.m_activeInHierarchy = false;
            }
            Transform parent = go.m_transform.m_parent;
            if (parent is not null)
            {
                parent.m_children.Remove(go.m_transform);
            }
            s_objectsDirty = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                Collect(child.m_gameObject, all);
            }
        }

        /// <summary>Script methods of a MonoBehaviour type, found once per type.</summary>
        internal sealed class BehaviourInfo
        {
            public MethodInfo Awake;
            public MethodInfo OnEnable;
            public MethodInfo Start;
            public MethodInfo Update;
            public MethodInfo OnDisable;
            public MethodInfo OnDestroy;
            public MethodInfo OnTriggerEnter;
            public MethodInfo OnTriggerExit;
        }

        const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, BehaviourInfo> s_infos = new Dictionary<Type, BehaviourInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_messages = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>
        /// Only these eight messages are looked up. FixedUpdate, LateUpdate, OnTriggerStay, the
        /// collision messages and the other messages Unity sends are never called in this stub.
        /// </summary>
        internal static BehaviourInfo InfoOf(Type type)
        {
            BehaviourInfo info;
            if (s_infos.TryGetValue(type, out info))
            {
                return info;
            }
            Type[] none = Type.EmptyTypes;
            Type[] collider = new Type[] { typeof(Collider) };
            info = new BehaviourInfo
            {
                Awake = FindMethod(type, "Awake", none),
                OnEnable = FindMethod(type, "OnEnable", none),
                Start = FindMethod(type, "Start", none),
                Update = FindMethod(type, "Update", none),
                OnDisable = FindMethod(type, "OnDisable", none),
                OnDestroy = FindMethod(type, "OnDestroy", none),
                OnTriggerEnter = FindMethod(type, "OnTriggerEnter", collider),
                OnTriggerExit = FindMethod(type, "OnTriggerExit", collider),
            };
            if (info.Update is not null && info.Update.ReturnType != typeof(void))
            {
                info.Update = null;
            }
            s_infos[type] = info;
            return info;
        }

        static MethodInfo FindMethod(Type type, string name, Type[] parameters)
        {
            for (Type t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, DeclaredInstance, null, parameters, null);
                if (m is not null)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>SendMessage to one behaviour: a method of that name with no parameter or one that takes the value.</summary>
        internal static bool SendTo(MonoBehaviour mb, string name, object value, bool hasValue)
        {
            Type type = mb.GetType();
            MethodInfo[] candidates;
            if (!s_messages.TryGetValue((type, name), out candidates))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found.Add(m);
                        }
                    }
                }
                candidates = found.ToArray();
                s_messages[(type, name)] = candidates;
            }
            MethodInfo chosen = null;
            object[] args = null;
            if (hasValue)
            {
                foreach (MethodInfo m in candidates)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value is null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        chosen = m;
                        args = new object[] { value };
                        break;
                    }
                }
            }
            if (chosen is null)
            {
                foreach (MethodInfo m in candidates)
                {
                    if (m.GetParameters().Length == 0)
                    {
                        chosen = m;
                        break;
                    }
                }
            }
            if (chosen is null && !hasValue)
            {
                foreach (MethodInfo m in candidates)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    chosen = m;
                    args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
                    break;
                }
            }
            if (chosen is null)
            {
                return false;
            }
            Call(mb, chosen, args);
            return true;
        }
    }

    /// <summary>Trigger messages between active, enabled colliders of different objects whose world boxes overlap.</summary>
    internal static class Physics
    {
        static Collider[] s_active = new Collider[64];
        static float[] s_keys = new float[64];
        static readonly HashSet<long> s_overlaps = new HashSet<long>();
        static readonly List<Collider> s_enters = new List<Collider>();
        static readonly List<Collider> s_exits = new List<Collider>();

        static long Key(Collider a, Collider b)
        {
            return a.m_id < b.m_id ? ((long)a.m_id << 32) | (uint)b.m_id : ((long)b.m_id << 32) | (uint)a.m_id;
        }

        internal static void Clear()
        {
            Array.Clear(s_active);
            s_overlaps.Clear();
            s_enters.Clear();
            s_exits.Clear();
        }

        /// <summary>
        /// Unity tests the real collider shapes and sends OnTriggerStay on every frame while
        /// colliders touch. Here, overlap means the world axis-aligned boxes overlap strictly on
        /// all three axes, and only enter and exit messages are sent.
        /// </summary>
        internal static void Step()
        {
            List<Collider> registered = Engine.s_colliders;
            if (s_active.Length < registered.Count)
            {
                s_active = new Collider[registered.Count * 2];
                s_keys = new float[registered.Count * 2];
            }
            int n = 0;
            foreach (Collider c in registered)
            {
                if (c.m_enabled)
                {
                    c.ComputeBox();
                    s_keys[n] = c.m_min.x;
                    s_active[n++] = c;
                }
            }
            Array.Sort(s_keys, s_active, 0, n);
            s_overlaps.Clear();
            s_enters.Clear();
            s_exits.Clear();
            for (int i = 0; i < n; i++)
            {
                Collider a = s_active[i];
                for (int j = i + 1; j < n && s_active[j].m_min.x < a.m_max.x; j++)
                {
                    Collider b = s_active[j];
                    if (!ReferenceEquals(a.m_gameObject, b.m_gameObject) && a.m_min.y < b.m_max.y && b.m_min.y < a.m_max.y && a.m_min.z < b.m_max.z && b.m_min.z < a.m_max.z)
                    {
                        s_overlaps.Add(Key(a, b));
                        if (a.m_touching.Add(b))
                        {
                            b.m_touching.Add(a);
                            s_enters.Add(a);
                            s_enters.Add(b);
                        }
                    }
                }
            }
            for (int i = 0; i < n; i++)
            {
                Collider a = s_active[i];
                foreach (Collider b in a.m_touching)
                {
                    if (a.m_id < b.m_id && !s_overlaps.Contains(Key(a, b)))
                    {
                        s_exits.Add(a);
                        s_exits.Add(b);
                    }
                }
            }
            for (int i = 0; i < s_exits.Count; i += 2)
            {
                s_exits[i].m_touching.Remove(s_exits[i + 1]);
                s_exits[i + 1].m_touching.Remove(s_exits[i]);
            }
            Array.Clear(s_active, 0, n);
            Collider[] enters = s_enters.ToArray();
            Collider[] exits = s_exits.ToArray();
            for (int i = 0; i < enters.Length; i += 2)
            {
                Send(enters[i], enters[i + 1], true);
                Send(enters[i + 1], enters[i], true);
            }
            for (int i = 0; i < exits.Length; i += 2)
            {
                Send(exits[i], exits[i + 1], false);
                Send(exits[i + 1], exits[i], false);
            }
        }

        static void Send(Collider self, Collider other, bool enter)
        {
            if (!self.Participating || !other.Participating)
            {
                return;
            }
            object[] args = new object[] { other };
            foreach (Component c in self.m_gameObject.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed)
                {
                    Engine.Call(mb, enter ? mb.m_info.OnTriggerEnter : mb.m_info.OnTriggerExit, args);
                }
            }
        }
    }

    /// <summary>
    /// Instantiate: copies a GameObject with its children and components. Fields are copied with
    /// references into the copied hierarchy pointed at the copies; arrays, lists, structs and
    /// [Serializable] classes of the game are copied too.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_plain = new Dictionary<Type, bool>();

        /// <summary>
        /// Unity copies only serialized fields when it instantiates. This stub copies every
        /// instance field except those marked NoClone, including private ones, and it shares
        /// dictionaries and other non-Serializable class instances by reference. Unity can also
        /// copy any Object, such as a ScriptableObject, but this stub throws for anything that is
        /// not a GameObject or a Component.
        /// </summary>
        internal static T Instantiate<T>(T original, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source is null && original is Component component)
            {
                source = component.m_gameObject;
            }
            if (source is null)
            {
                throw new ArgumentException("Instantiate: only a GameObject or a Component can be copied.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> pairs = new List<Component>();
            GameObject root = CloneTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            root.m_transform.m_localPosition = placed ? position : source.m_transform.position;
            root.m_transform.m_localRotation = placed ? rotation : source.m_transform.rotation;
            for (int i = 0; i < pairs.Count; i += 2)
            {
                Component from = pairs[i];
                Component to = pairs[i + 1];
                if (from is Behaviour behaviour)
                {
                    ((Behaviour)to).m_enabled = behaviour.m_enabled;
                }
                CopyFields(from, to, map);
            }
            root.SetHierarchyActive(root.m_activeSelf);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            Transform from = source.m_transform;
            GameObject go = new GameObject(source.name, from is RectTransform ? new RectTransform() : new Transform());
            go.m_tag = source.m_tag;
            go.m_activeSelf = source.m_activeSelf;
            Transform to = go.m_transform;
            to.m_localPosition = from.m_localPosition;
            to.m_localRotation = from.m_localRotation;
            to.m_localScale = from.m_localScale;
            if (parent is not null)
            {
                to.m_parent = parent;
                parent.m_children.Add(to);
            }
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
                pairs.Add(c);
                pairs.Add(copy);
            }
            foreach (Transform child in from.m_children)
            {
                CloneTree(child.m_gameObject, to, map, pairs);
            }
            return go;
        }

        /// <summary>Instance fields of the type and its bases, leaving out the engine's own base classes.</summary>
        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] fields;
            if (s_fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t is not null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(DeclaredInstance))
                {
                    if (!f.IsDefined(typeof(NoCloneAttribute), false))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_fields[type] = fields;
            return fields;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType()))
            {
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        /// <summary>True for value types that hold no references (Vector3, enums, numbers...).</summary>
        static bool IsPlain(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type.IsPointer)
            {
                return true;
            }
            if (!type.IsValueType)
            {
                return false;
            }
            bool plain;
            if (s_plain.TryGetValue(type, out plain))
            {
                return plain;
            }
            plain = true;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType != type && !IsPlain(f.FieldType))
                {
                    plain = false;
                    break;
                }
            }
            s_plain[type] = plain;
            return plain;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is null || value is string)
            {
                return value;
            }
            object copy;
            if (value is Object o)
            {
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                if (IsPlain(type))
                {
                    return value;
                }
                foreach (FieldInfo f in FieldsOf(type))
                {
                    f.SetValue(value, Remap(f.GetValue(value), map));
                }
                return value;
            }
            if (map.TryGetValue(value, out copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                Type element = type.GetElementType();
                if (array.Rank != 1 || IsPlain(element))
                {
                    copy = array.Clone();
                    map[value] = copy;
                    return copy;
                }
                Array newArray = Array.CreateInstance(element, array.Length);
                map[value] = newArray;
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(Remap(array.GetValue(i), map), i);
                }
                return newArray;
            }
            if (value is Delegate d)
            {
                if (d.Target is Object target && map.TryGetValue(target, out copy) && d.GetInvocationList().Length == 1)
                {
                    return Delegate.CreateDelegate(type, copy, d.Method);
                }
                return d;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            if (type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
            {
                copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
