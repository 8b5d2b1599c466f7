// Stand-in for UnityEngine.GameObject: a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its components in a list with the Transform at index 0, registers itself with Engine
    /// when made, and leaves waking, enabling and lookups of running objects to Engine; each type's
    /// RequireComponent list is read once and then cached.
    /// </summary>
    public sealed class GameObject : Object
    {
        static readonly Dictionary<Type, Type[]> required = new Dictionary<Type, Type[]>();

        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isPrefabRoot; // made by Engine.CreatePrefab: it and everything under it stay out of play
        internal bool keep;         // DontDestroyOnLoad
        internal bool dying;        // being destroyed: out of play, though not yet equal to null
        internal bool pendingWake;  // made or changed while a scene builds, not yet woken

        /// <summary>
        /// Any string is accepted, whereas Unity's tag setter throws for a tag not defined in the
        /// tag manager.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted; Unity's layer setter rejects values outside 0 to 31.
        /// </summary>
        public int layer;

        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, typeof(Transform), false) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components) AddComponent(type);
        }

        internal GameObject(string name, Type transformType, bool prefab)
        {
            this.name = name;
            isPrefabRoot = prefab;
            transform = (Transform)Engine.NewInstance(transformType);
            Attach(transform);
            Engine.Register(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Components named by [RequireComponent] are added first when missing.
        public Component AddComponent(Type type)
        {
            if (!required.TryGetValue(type, out var needs))
            {
                var list = new List<Type>();
                foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                    list.AddRange(r.types);
                required[type] = needs = list.ToArray();
            }
            foreach (var need in needs)
                if (need != null && GetComponent(need) == null) AddComponent(need);

            if (typeof(Transform).IsAssignableFrom(type))
            {
                // A RectTransform takes the place of the plain Transform, keeping pose and children.
                if (type.IsInstanceOfType(transform)) return transform;
                var t = (Transform)Engine.NewInstance(type);
                transform.HandOver(t);
                t.go = this;
                components[0] = t;
                transform.destroyed = true;
                transform = t;
                return t;
            }
            var c = (Component)Engine.NewInstance(type);
            Engine.InitSerialized(c);
            Attach(c);
            Engine.Sync(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; !(t is null); t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // Searches this object and its active descendants, depth first.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var c = GetComponent<T>();
            if (c != null) return c;
            foreach (var child in transform.children)
            {
                c = child.gameObject.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default;
        }

        // The first active scene object with the tag.
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // No tag check here; Unity throws for an undefined tag, while this returns null.
            foreach (var go in Engine.objects)
                if (go.tag == tag && Engine.Running(go)) return go;
            return null;
        }

        // The first active scene object with the name; a path "A/B" names the object's parents too, upward.
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var go in Engine.objects)
            {
                if (!Engine.Running(go)) continue;
                int i = parts.Length - 1;
                for (var t = go.transform; i >= 0 && !(t is null) && t.gameObject.name == parts[i]; t = t.parent) i--;
                if (i < 0) return go;
            }
            return null;
        }
    }
}
