// Stand-in for UnityEngine.Object: names, "a destroyed object equals null", Destroy, Instantiate, DontDestroyOnLoad.
namespace UnityEngine
{
#pragma warning disable 660, 661 // == compares like Unity's; Equals/GetHashCode stay by reference
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set
            {
                if (this is Component c) c.gameObject.name = value;
                else objectName = value;
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        // Takes effect at the end of the frame (after t seconds of scaled time when given).
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            var root = go.transform;
            while (root.parent != null) root = root.parent;
            root.gameObject.keep = true;
        }

        // The first component of the type on an active scene object (the tests find the scene's parts with it).
        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (var go in Engine.objects)
                if (Engine.Running(go) && go.GetComponent<T>() is T found) return found;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Engine.Clone(original, null, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Engine.Clone(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Engine.Clone(original, parent, true, position, rotation);
    }
}
