// Stand-in for UnityEngine's Component and Behaviour: the parts attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken; // Awake has run (or, for stand-in components, the object was first active)
        internal bool live;   // effectively enabled: OnEnable/EngineEnable ran and OnDisable has not since

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => go.tag == tag;

        internal virtual bool Wanted => true;

        // Called when the component becomes effectively enabled / disabled (after Awake, beside OnEnable/OnDisable).
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.Sync(this);
            }
        }

        internal override bool Wanted => m_Enabled;
    }
}
