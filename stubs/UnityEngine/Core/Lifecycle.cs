// Stand-in for Unity's object lifecycle: Awake/OnEnable/Start/OnDisable/OnDestroy, messages, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal sealed class MessageHandler
        {
            internal MethodInfo method;
            internal bool hasArg;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>(); // scene objects, creation order
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<GameObject> deferred = new List<GameObject>(); // made or changed while a scene builds
        static readonly List<(Object obj, double at)> toDestroy = new List<(Object, double)>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> fixedUpdaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MessageHandler> handlers = new Dictionary<(Type, string), MessageHandler>();
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Dictionary<Type, bool> serializable = new Dictionary<Type, bool>();
        static bool building, anyDestroyed;

        internal static void Register(GameObject go)
        {
            (go.isPrefabRoot ? prefabs : objects).Add(go);
            if (building) Defer(go);
        }

        // Woken after the build in creation order; until then nothing (an Awake, say) wakes it early.
        static void Defer(GameObject go)
        {
            go.pendingWake = true;
            deferred.Add(go);
        }

        // In play: active in the hierarchy, not being destroyed, not part of a prefab.
        internal static bool Running(GameObject go)
        {
            for (var t = go.transform; !(t is null); t = t.parent)
            {
                var g = t.go;
                if (!g.active || g.dying || g.destroyed || g.isPrefabRoot) return false;
            }
            return true;
        }

        // A component was added or its enabled flag changed.
        internal static void Sync(Component c)
        {
            if (building) Defer(c.go);
            else SyncOne(c);
        }

        // An object's active state may have changed (SetActive, a new parent): its subtree follows.
        internal static void Refresh(GameObject go)
        {
            if (building) Defer(go);
            else RefreshTree(go);
        }

        static void RefreshTree(GameObject go)
        {
            SyncObject(go);
            var children = go.transform.children;
            for (int i = 0; i < children.Count; i++) RefreshTree(children[i].go);
        }

        // Brings each component of one object in line with its state; an object out of play loses its coroutines.
        static void SyncObject(GameObject go)
        {
            var comps = go.components;
            for (int i = 0; i < comps.Count; i++) SyncOne(comps[i]);
            if (Running(go)) return;
            for (int i = 0; i < comps.Count; i++)
                if (comps[i] is MonoBehaviour b && b.coroutineCount > 0) StopCoroutines(b, null);
        }

        static void SyncOne(Component c)
        {
            if (c.destroyed || c.go.pendingWake) return;
            bool running = Running(c.go);
            if (running && !c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour b)
                {
                    b.update = Bind(b, "Update", updaters);
                    b.fixedUpdate = Bind(b, "FixedUpdate", fixedUpdaters);
                    b.lateUpdate = Bind(b, "LateUpdate", lateUpdaters);
                    Send(b, "Awake", null);
                }
                running = Running(c.go);
            }
            bool wanted = running && c.Wanted;
            if (wanted && !c.live)
            {
                c.live = true;
                c.EngineEnable();
                if (c is MonoBehaviour m)
                {
                    Send(m, "OnEnable", null);
                    if (!m.startQueued)
                    {
                        m.startQueued = true;
                        pendingStart.Add(m);
                    }
                }
            }
            else if (!wanted && c.live) Disable(c);
        }

        static void Disable(Component c)
        {
            c.live = false;
            if (c is MonoBehaviour b) Send(b, "OnDisable", null);
            c.EngineDisable();
        }

        static Action Bind(MonoBehaviour b, string name, List<MonoBehaviour> list)
        {
            var h = Handler(b.GetType(), name);
            if (h == null || h.hasArg || h.method.ReturnType != typeof(void)) return null;
            list.Add(b);
            return (Action)h.method.CreateDelegate(typeof(Action), b);
        }

        static void RunStarts()
        {
            for (int i = 0; i < pendingStart.Count; i++)
            {
                var b = pendingStart[i];
                if (!b.live || b.started) continue;
                b.started = true;
                Send(b, "Start", null);
            }
            pendingStart.RemoveAll(b => b.started || b.destroyed);
        }

        static void Each(List<MonoBehaviour> list, Func<MonoBehaviour, Action> pick)
        {
            for (int i = 0, n = list.Count; i < n; i++)
            {
                var b = list[i];
                if (!b.live || !b.started) continue;
                try { pick(b)(); }
                catch (Exception e) { LogException(e); }
            }
        }

        // A method by name on the script's class or its base classes, private ones included (cached per type).
        internal static MessageHandler Handler(Type type, string name)
        {
            if (handlers.TryGetValue((type, name), out var h)) return h;
            for (var t = type; h == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != name || n > 1 || m.IsGenericMethodDefinition) continue;
                    h = new MessageHandler { method = m, hasArg = n == 1 };
                    break;
                }
            handlers[(type, name)] = h;
            return h;
        }

        internal static void Send(MonoBehaviour b, string message, object arg)
        {
            var h = Handler(b.GetType(), message);
            if (h != null) Call(b, h, arg);
        }

        internal static void Call(MonoBehaviour b, MessageHandler h, object arg)
        {
            try
            {
                var result = h.method.Invoke(b, h.hasArg ? new[] { arg } : null);
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
        }

        // To every script on the object, enabled or not.
        internal static void SendMessage(GameObject go, string message, object arg)
        {
            var comps = go.components;
            for (int i = 0; i < comps.Count; i++)
                if (comps[i] is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, message, arg);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            toDestroy.Add((obj, Time.now + t));
        }

        static void RunDestroys()
        {
            for (int i = 0; i < toDestroy.Count; i++)
            {
                var (obj, at) = toDestroy[i];
                if (at > Time.now + Eps) continue;
                toDestroy[i] = (null, 0);
                if (!obj.destroyed) DestroyNow(obj);
            }
            toDestroy.RemoveAll(e => e.obj is null);
        }

        // OnDisable for everything, then OnDestroy, then the object and its children equal null.
        static void DestroyNow(Object obj)
        {
            anyDestroyed = true;
            if (obj is GameObject go)
            {
                go.dying = true;
                RefreshTree(go);
                Finish(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c.live) Disable(c);
                if (c is MonoBehaviour b)
                {
                    if (b.coroutineCount > 0) StopCoroutines(b, null);
                    if (b.awoken) Send(b, "OnDestroy", null);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        static void Finish(GameObject go)
        {
            var comps = go.components;
            for (int i = 0; i < comps.Count; i++)
                if (comps[i] is MonoBehaviour b && b.awoken) Send(b, "OnDestroy", null);
            var children = go.transform.children;
            for (int i = 0; i < children.Count; i++) Finish(children[i].go);
            foreach (var c in comps) c.destroyed = true;
            go.destroyed = true;
        }

        static void Compact()
        {
            coroutines.RemoveAll(c => c.done);
            if (!anyDestroyed) return;
            anyDestroyed = false;
            objects.RemoveAll(g => g.destroyed);
            prefabs.RemoveAll(g => g.destroyed);
            updaters.RemoveAll(b => b.destroyed);
            fixedUpdaters.RemoveAll(b => b.destroyed);
            lateUpdaters.RemoveAll(b => b.destroyed);
        }

        internal static object NewInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        // Copies the object with its children and components; serialized fields are copied, and references
        // into the original's hierarchy point into the copy's.
        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            if (!(original is GameObject) && !(original is Component)) return CloneAsset(original, map);
            var src = original as GameObject ?? ((Component)original).gameObject;
            var sources = new List<Component>();
            var root = CloneTree(src, parent, map, sources);
            foreach (var c in sources) CopyFields(c, map[c], map);
            root.name = src.name + "(Clone)";
            if (place)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            var go = new GameObject(src.name, src.transform.GetType(), false) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyPose(src.transform);
            if (!(parent is null)) go.transform.Reparent(parent, false);
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)NewInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (var child in src.transform.children) CloneTree(child.go, go.transform, map, sources);
            return go;
        }

        // A copy of an asset-like object; StateMachineBehaviours get one per Animator this way.
        static Object CloneAsset(Object original, Dictionary<Object, Object> map)
        {
            var copy = (Object)NewInstance(original.GetType());
            map[original] = copy;
            copy.name = original.name;
            CopyFields(original, copy, map);
            return copy;
        }

        // As Unity's serializer does for a new component: null arrays, lists and strings become empty.
        internal static void InitSerialized(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
                if (f.GetValue(c) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0)
                        : f.FieldType == typeof(string) ? "" : NewInstance(f.FieldType));
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        // Unity's serialization rules: public or [SerializeField] fields, not readonly, of a serializable type.
        static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && Serializable(f.FieldType))
                        list.Add(f);
            fieldCache[type] = list;
            return list;
        }

        static bool Serializable(Type t)
        {
            if (serializable.TryGetValue(t, out var ok)) return ok;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) ok = true;
            else if (t.IsArray) ok = t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ok = Serializable(t.GetGenericArguments()[0]);
            else if (t.IsValueType && t.Assembly == typeof(Object).Assembly) ok = true;
            else ok = t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
            serializable[t] = ok;
            return ok;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null field stays null in the copy. Unity's serializer gives an empty array,
                // list or string, or a new instance of a serializable class, instead.
                case null:
                case string _:
                    return value;
                case Object o:
                    if (map.TryGetValue(o, out var mapped)) return mapped;
                    return o is StateMachineBehaviour ? CloneAsset(o, map) : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var items = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) items.Add(CopyValue(item, map));
                    return items;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType && type.Assembly == typeof(Object).Assembly) return value;
            var copy = type.IsValueType ? RuntimeHelpers.GetUninitializedObject(type) : NewInstance(type);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
