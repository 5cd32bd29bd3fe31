// Stand-in for the Unity engine (UnityEngine): built-in components and assets (camera, light, animator, renderer, particles, audio, colliders, sprites, text assets); state only, nothing drawn or heard.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first active, enabled camera whose object is tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.s_cameras)
                {
                    if (!c.m_destroyed && c.m_enabled && c.m_gameObject.m_activeInHierarchy && c.m_gameObject.m_tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        internal override void OnAttach()
        {
            Engine.s_cameras.Add(this);
        }

        internal override void OnDetach()
        {
            Engine.s_cameras.Remove(this);
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Animator : Behaviour
    {
        [NoClone]
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1f;

        /// <summary>
        /// Any name is kept and read back here; Unity's Animator only knows the parameters of its
        /// controller and warns on a name it lacks.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_bools.TryGetValue(name, out value) && value;
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class ParticleSystem : Component
    {
        MinMaxCurve m_rateOverTime = 10f;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>
        /// Carries no settings here; Unity's main module holds duration, looping, start values and
        /// more.
        /// </summary>
        public struct MainModule
        {
            internal ParticleSystem m_system;

            internal MainModule(ParticleSystem system)
            {
                m_system = system;
            }
        }

        /// <summary>A handle on the system: setting through a copy still changes the system.</summary>
        public struct EmissionModule
        {
            internal ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return m_system.m_rateOverTime; }
                set { m_system.m_rateOverTime = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }

    /// <summary>Plays nothing; it only keeps its state and counts one-shots so a test can see them.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Empty here: nothing plays and nothing is counted; Unity plays the clip once over this
        /// source, at its volume scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        readonly string m_text;
        readonly byte[] m_bytes;

        public TextAsset(string text)
        {
            m_text = text ?? string.Empty;
            m_bytes = Encoding.UTF8.GetBytes(m_text);
        }

        internal TextAsset(string text, byte[] bytes)
        {
            m_text = text;
            m_bytes = bytes;
        }

        public string text { get { return m_text; } }
        public byte[] bytes { get { return m_bytes; } }
    }

    /// <summary>Takes part in trigger checks while its object is active in hierarchy and it is enabled.</summary>
    public class Collider : Component
    {
        static int s_nextId;

        internal bool m_enabled = true;
        [NoClone]
        internal readonly int m_id = ++s_nextId;
        [NoClone]
        internal readonly HashSet<Collider> m_touching = new HashSet<Collider>();
        [NoClone]
        internal bool m_registered;
        [NoClone]
        internal Vector3 m_min;
        [NoClone]
        internal Vector3 m_max;

        public bool isTrigger { get; set; }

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
                if (!value)
                {
                    DropContacts();
                }
            }
        }

        internal bool Participating
        {
            get { return m_registered && m_enabled && !m_destroyed; }
        }

        internal virtual void ComputeBox()
        {
            m_min = m_max = m_gameObject.m_transform.position;
        }

        internal override void OnHierarchyActive(bool active)
        {
            if (active && !m_registered)
            {
                m_registered = true;
                Engine.s_colliders.Add(this);
            }
            else if (!active && m_registered)
            {
                Unregister();
            }
        }

        internal override void OnDetach()
        {
            if (m_registered)
            {
                Unregister();
            }
        }

        void Unregister()
        {
            m_registered = false;
            Engine.s_colliders.Remove(this);
            DropContacts();
        }

        /// <summary>Leaves every contact without OnTriggerExit, as Unity does for a deactivated collider.</summary>
        void DropContacts()
        {
            foreach (Collider other in m_touching)
            {
                other.m_touching.Remove(this);
            }
            m_touching.Clear();
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>Centre = position + center * lossyScale, extents = size * lossyScale / 2; rotation ignored.</summary>
        internal override void ComputeBox()
        {
            Vector3 p;
            Vector3 s;
            m_gameObject.m_transform.GetWorld(out p, out s);
            Vector3 c = center;
            Vector3 z = size;
            float cx = p.x + c.x * s.x, cy = p.y + c.y * s.y, cz = p.z + c.z * s.z;
            float hx = Math.Abs(z.x * s.x) * 0.5f, hy = Math.Abs(z.y * s.y) * 0.5f, hz = Math.Abs(z.z * s.z) * 0.5f;
            m_min.x = cx - hx;
            m_min.y = cy - hy;
            m_min.z = cz - hz;
            m_max.x = cx + hx;
            m_max.y = cy + hy;
            m_max.z = cz + hz;
        }
    }
}
