// Stand-in for the Unity player loop: the scene's root objects, the life cycle (Awake, OnEnable,
// Start, Update, LateUpdate, OnGUI, OnApplicationFocus, OnApplicationQuit) called by name as Unity does,
// coroutines, Invoke, Instantiate copies and Destroy at the end of the frame. The host calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        internal class Pending
        {
            public MonoBehaviour owner; public string method; public float time;
            public Pending(MonoBehaviour owner, string method, float time) { this.owner = owner; this.method = method; this.time = time; }
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        private static readonly Queue<string[]> messages = new Queue<string[]>();

        /// <summary>The Android side's call into the scene: delivered by name at the next frame.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            messages.Enqueue(new[] { objectName, methodName, message });
        }

        /// <summary>Game time that one frame advances.</summary>
        public static float frameStep = 0.05f;
        public static bool quit;

        /// <summary>Empties the scene and the engine's static state, for a new start.</summary>
        public static void Reset(string persistentDataPath)
        {
            roots.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); messages.Clear();
            Resources.cache.Clear();
            Time.time = 0; quit = false;
            Application.persistentDataPath = persistentDataPath;
            Application.logCallback = null;
            PlayerPrefs.Load();
            Input.Clear();
            GUI.Clear();
        }

        public static T AddComponent<T>(GameObject go) where T : Component { return (T)AddComponent(go, typeof(T)); }

        public static Component AddComponent(GameObject go, Type type)
        {
            Component c = Attach(go, (Component)Activator.CreateInstance(type));
            Serialized.Defaults(c, 0);
            if (go.activeInHierarchy) Wake(c);
            return c;
        }

        internal static Component Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            return c;
        }

        internal static IEnumerable<Component> AllComponents()
        {
            List<Component> all = new List<Component>();
            foreach (GameObject root in roots.ToArray()) Collect(root.transform, all, true);
            return all;
        }

        private static void Collect(Transform t, List<Component> all, bool activeOnly)
        {
            if (activeOnly && !t.go.active) return;
            all.AddRange(t.go.components);
            foreach (Transform child in t.children.ToArray()) Collect(child, all, activeOnly);
        }

        private static List<Component> Tree(GameObject go)
        {
            List<Component> all = new List<Component>();
            Collect(go.transform, all, true);
            return all;
        }

        private static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !c.destroyed) Send(b, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            foreach (Component c in Tree(go)) Wake(c);
        }

        internal static void Deactivating(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in Tree(go))
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.awoken && b.enabled) Send(b, "OnDisable");
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
            }
        }

        // ---- calls by name, as Unity finds its messages ----

        private static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a method by name with no argument; a coroutine it returns is started.</summary>
        internal static object Call(Component target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            return m == null ? null : Run(target, m, new object[0]);
        }

        internal static void Send(Component target, string name)
        {
            object result = Call(target, name);
            if (result is IEnumerator && name == "Start") StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
        }

        internal static void Send(Component target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, 1);
            if (m != null) Run(target, m, new[] { value });
            else if (Find(target.GetType(), name, 0) != null) Call(target, name);
        }

        private static object Run(Component target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner).ToArray())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        // ---- Instantiate and Destroy ----

        internal static Object Clone(Object original)
        {
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) Serialized.CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy) Activated(copy);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            // Only local position and scale carry over to the copy's transform; Unity's
            // Instantiate copies the whole transform, rotation included.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                roots.Remove(copy);
                copy.transform.parent = parent;
            }
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                map[c] = Attach(copy, (Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform.children) CopyTree(child.go, copy.transform, map);
            return copy;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Deactivating(go);
                List<Component> all = new List<Component>();
                Collect(go.transform, all, false);
                foreach (Component c in all)
                {
                    if (c is Behaviour && ((Behaviour)c).awoken) Call(c, "OnDestroy");
                    c.destroyed = true;
                    c.go.destroyed = true;
                    if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component)
            {
                if (obj is MonoBehaviour) StopCoroutines((MonoBehaviour)obj);
                // Destroying a single component calls OnDestroy without OnDisable here; Unity
                // calls OnDisable first when the behaviour was enabled.
                if (obj is Behaviour && ((Behaviour)obj).awoken) Call((Component)obj, "OnDestroy");
                obj.destroyed = true;
                ((Component)obj).go.components.Remove((Component)obj);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // ---- the frame ----

        /// <summary>Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, animations, OnGUI, Destroy.</summary>
        public static void Frame()
        {
            WWW.WaitPending();
            // Game time moves by the fixed frameStep each frame, not by real elapsed time as in
            // Unity, so waits and invokes depend only on how many frames the host runs.
            Time.deltaTime = frameStep;
            Time.time += frameStep;
            Input.BeginFrame();
            while (messages.Count > 0)
            {
                string[] m = messages.Dequeue();
                GameObject target = GameObject.Find(m[0]);
                if (target) target.SendMessage(m[1], m[2]);
                else Debug.LogWarning("UnitySendMessage: no object " + m[0]);
            }
            foreach (Behaviour b in Live().Where(b => !b.started).ToArray())
            {
                if (!Alive(b) || b.started) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (Behaviour b in Live().Where(b => b.started).ToArray())
            {
                if (Alive(b)) Call(b, "Update");
            }
            foreach (Pending p in invokes.Where(p => p.time <= Time.time).ToArray())
            {
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method);
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.Ready()) co.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Behaviour b in Live().Where(b => b.started).ToArray())
            {
                if (Alive(b)) Call(b, "LateUpdate");
            }
            foreach (Animation a in Live().OfType<Animation>().ToArray()) a.Tick(Time.deltaTime);
            GUI.BeginFrame();
            foreach (Behaviour b in Live().ToArray())
            {
                if (!Alive(b)) continue;
                GUI.BeginCall();
                // OnGUI runs once per behaviour per frame in this stub; Unity calls it several
                // times a frame, once for each GUI event such as layout, repaint and input.
                Call(b, "OnGUI");
            }
            GUI.EndFrame();
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        private static bool Alive(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        private static IEnumerable<Behaviour> Live()
        {
            return AllComponents().OfType<Behaviour>().Where(b => b.enabled && b.awoken);
        }

        /// <summary>Sends OnApplicationFocus to every active behaviour, as when the TV app regains or loses focus.</summary>
        public static void Focus(bool focus)
        {
            foreach (Behaviour b in Live().ToArray()) Send(b, "OnApplicationFocus", focus);
        }

        internal static void Quit()
        {
            if (quit) return;
            foreach (Behaviour b in Live().ToArray()) Call(b, "OnApplicationQuit");
            // Only the quit flag is set and Frame never checks it, unlike Unity, whose player
            // exits after OnApplicationQuit.
            quit = true;
        }

        /// <summary>The active objects, indented by depth, for printing what the screen holds.</summary>
        public static IEnumerable<Transform> Scene()
        {
            return AllComponents().OfType<Transform>();
        }

        public static IEnumerable<Component> Components(GameObject go) { return go.components; }

        public static int Depth(Transform t) { return t.parent == null ? 0 : Depth(t.parent) + 1; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitFor;
        private float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitFor is WWW) return ((WWW)waitFor).isDone;
            if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
            return true;
        }

        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                waitFor = top.Current;
                if (waitFor is IEnumerator)
                {
                    stack.Push((IEnumerator)waitFor);
                    continue;
                }
                if (waitFor is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waitFor).seconds;
                return;
            }
            done = true;
        }
    }
}
