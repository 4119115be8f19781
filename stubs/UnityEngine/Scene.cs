// Stand-in for the Unity player loop: object registry, lifecycle messages, coroutines, destruction and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the player loop for tests as one static registry. Frame advances Time and Input,
    /// gives Start to each awoken, enabled, active behaviour that has not started, then sends
    /// Update, steps coroutines whose yielded value is ready, sends LateUpdate, destroys what is
    /// due, and runs a LoadAsync request once the frame count has passed the one it was made in.
    /// Load kills the old roots, builds the level with building set so Wake does nothing, then
    /// awakes the pending components. Frames send no FixedUpdate in this stub, unlike Unity, which
    /// calls it on its fixed timestep.
    /// </summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        static readonly List<(Object target, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building;
        static string nextLevel;
        static int loadRequestFrame;
        static AsyncOperation loadOperation;

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out var found))
            {
                for (var t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                methods[(type, name, parameters)] = found;
            }
            return found;
        }

        // Calls a message method if the component has one; a value is converted to its parameter's type.
        internal static bool Send(Component target, string name, object value = null)
        {
            var method = Method(target.GetType(), name, value == null ? 0 : 1);
            if (method == null)
                return false;
            object[] args = null;
            if (value != null)
            {
                var type = method.GetParameters()[0].ParameterType;
                args = new[] { type.IsInstanceOfType(value) ? value : type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type) };
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal static void Awake(Component c)
        {
            c.awoken = true;
            Send(c, "Awake");
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && !c.destroyed)
                Send(c, "OnEnable");
        }

        // Called when an object becomes active in the hierarchy.
        internal static void Wake(GameObject g)
        {
            if (building || g.destroyed || !g.inScene || !g.activeInHierarchy)
                return;
            foreach (var c in g.components.ToArray())
            {
                if (!c.awoken)
                    Awake(c);
                else if (c is Behaviour b && b.enabled)
                    Send(c, "OnEnable");
            }
            foreach (var child in g.transform.children.ToArray())
                Wake(child.gameObject);
        }

        // Called when an active object is about to become inactive.
        internal static void Disable(GameObject g)
        {
            if (g.destroyed || !g.inScene || !g.activeSelf)
                return;
            foreach (var c in g.components.ToArray())
                if (c.awoken && c is Behaviour b && b.enabled)
                    Send(c, "OnDisable");
            foreach (var child in g.transform.children.ToArray())
                Disable(child.gameObject);
        }

        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var copy))
                        f.SetValue(c, copy);
                    else if (value is Object[] array)
                    {
                        var mapped = (Object[])array.Clone();
                        for (int i = 0; i < mapped.Length; i++)
                            if (mapped[i] is Object e && map.TryGetValue(e, out var m))
                                mapped[i] = m;
                        f.SetValue(c, mapped);
                    }
                }
        }

        internal static Coroutine Start(Coroutine c)
        {
            if (Step(c))
                coroutines.Add(c);
            return c;
        }

        static bool Step(Coroutine c)
        {
            c.done = c.done || !c.routine.MoveNext();
            return !c.done;
        }

        static bool Ready(object wait) => wait switch
        {
            AsyncOperation op => op.isDone,
            CustomYieldInstruction y => !y.keepWaiting,
            Coroutine other => other.done,
            _ => true
        };

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
                doomed.Add((obj, Time.time + t));
        }

        static void DestroyDue()
        {
            foreach (var d in doomed.Where(d => d.at <= Time.time).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy)
                    Disable(g);
                g.transform.SetParent(null, false);
                Kill(g);
            }
            else if (obj is Component c)
            {
                if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
                    Send(c, "OnDisable");
                // Destroying one component sends OnDisable but no OnDestroy in this stub, unlike
                // Unity, which calls OnDestroy on a destroyed behaviour that had awoken.
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.components.ToArray())
            {
                if (c.awoken)
                    Send(c, "OnDestroy");
                c.destroyed = true;
            }
            foreach (var child in g.transform.children)
                Kill(child.gameObject);
        }

        internal static void Frame(float seconds)
        {
            Time.Advance(seconds);
            Input.NextFrame();
            var all = objects.SelectMany(g => g.components).OfType<Behaviour>().ToArray();
            foreach (var b in all)
                if (b && b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    // A Start that returns IEnumerator runs as a coroutine.
                    if (Method(b.GetType(), "Start", 0)?.ReturnType == typeof(IEnumerator))
                        ((MonoBehaviour)b).StartCoroutine("Start");
                    else
                        Send(b, "Start");
                }
            Call(all, "Update");
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy))
                    c.done = true;
                if (!c.done && Ready(c.routine.Current))
                    Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            Call(all, "LateUpdate");
            DestroyDue();
            if (nextLevel != null && Time.frameCount > loadRequestFrame)
                Load(nextLevel);
        }

        static void Call(Behaviour[] all, string message)
        {
            foreach (var b in all)
                if (b && b.started && b.enabled && b.gameObject.activeInHierarchy)
                    Send(b, message);
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            nextLevel = name;
            loadRequestFrame = Time.frameCount;
            return loadOperation = new AsyncOperation();
        }

        internal static bool loading => nextLevel != null;

        // Destroys every object (but those kept by DontDestroyOnLoad unless everything goes), then builds the level.
        internal static void Load(string name, bool everything = false)
        {
            var roots = objects.Where(g => g.transform.parent == null && (everything || !g.dontDestroy)).ToArray();
            foreach (var g in roots.Where(g => g.activeSelf))
                Disable(g);
            foreach (var g in roots)
                Kill(g);
            // Everything gone: PlayerPrefs too, after what the old level saved as it closed.
            if (everything)
                PlayerPrefs.DeleteAll();
            building = true;
            try
            {
                levels[name]();
            }
            finally
            {
                building = false;
            }
            foreach (var c in pending.ToArray())
                if (!c.awoken && !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy)
                    Awake(c);
            pending.Clear();
            DestroyDue();
            nextLevel = null;
            if (loadOperation != null)
                loadOperation.isDone = true;
            loadOperation = null;
        }
    }
}
