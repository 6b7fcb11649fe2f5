// The part of the Unity player that runs scripts: the scene, the messages found by reflection,
// the frame loop the host drives with Step, Invoke, coroutines, animation events and Destroy.
// An exception thrown by a script is printed, as Unity logs it, kept in Exceptions, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private class Invocation { public MonoBehaviour target; public string method; public float due; }
        private class AnimationEvent { public GameObject target; public string method; public float due; }

        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<AnimationEvent> _animationEvents = new List<AnimationEvent>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static int _pendingLevel = -1;
        private static AsyncOperation _pendingLoad;

        /// <summary>Every exception a script threw, in order.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>The builders of the scenes, by build index: each creates its scene's objects.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

        public static bool Loading { get; private set; }

        public static IReadOnlyList<GameObject> Roots
        {
            get { return _roots; }
        }

        /// <summary>Forgets the scene, the saved values and the time, for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _roots.ToArray()) DestroyNow(go);
            _roots.Clear();
            _invokes.Clear();
            _coroutines.Clear();
            _animationEvents.Clear();
            _toDestroy.Clear();
            Scenes.Clear();
            ExecutionOrder.Clear();
            Exceptions.Clear();
            _pendingLevel = -1;
            Loading = false;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Application.Reset();
        }

        /// <summary>Loads scene index now, as Unity does: the objects of the scene before are destroyed.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in _roots.ToArray())
            {
                if (!go._keepOnLoad) DestroyNow(go);
            }
            Loading = true;
            try
            {
                Scenes[index]();
            }
            finally
            {
                Loading = false;
            }
            foreach (GameObject go in _roots.ToArray()) SyncTree(go);
        }

        /// <summary>Keeps go out of the scene, as a prefab asset that only Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go._isPrefab = true;
            return go;
        }

        /// <summary>Runs frames of at most frame seconds until seconds have passed.</summary>
        public static void Run(float seconds, float frame = 1f / 30f)
        {
            for (float left = seconds; left > 1e-5f; left -= frame)
            {
                Step(Math.Min(frame, left));
            }
        }

        /// <summary>One frame: Start, Update, due Invokes, coroutines, animation events, end of frame, destroys.</summary>
        public static void Step(float seconds)
        {
            // No FixedUpdate, LateUpdate or OnGUI is sent in a frame here, unlike Unity.
            Time.Advance(seconds);
            List<MonoBehaviour> behaviours = AllBehaviours();
            // Start and then Update go in hierarchy order, depth first from the roots, ignoring
            // ExecutionOrder, whereas Unity's Script Execution Order also orders these messages.
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb._onEnabled && !mb._started && !mb.IsDead)
                {
                    mb._started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb._onEnabled && mb._started && !mb.IsDead) Call(mb, "Update");
            }
            foreach (Invocation inv in _invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (!_invokes.Remove(inv) || inv.target.IsDead) continue;
                Call(inv.target, inv.method);
            }
            foreach (Coroutine co in _coroutines.ToList())
            {
                if (co.IsReady(false)) Advance(co);
            }
            foreach (AnimationEvent ev in _animationEvents.Where(e => e.due <= Time.realtimeSinceStartup).ToList())
            {
                _animationEvents.Remove(ev);
                if (ev.target.activeInHierarchy) ev.target.SendMessage(ev.method);
            }
            foreach (Coroutine co in _coroutines.ToList())
            {
                if (co.IsReady(true)) Advance(co);
            }
            _coroutines.RemoveAll(c => c._done || c._stopped || c._owner.IsDead);
            // A queued asynchronous load runs at the end of the frame that queued it, isDone turns
            // true only after the new scene is built, and only the last index queued is kept;
            // Unity spreads the load over later frames.
            if (_pendingLoad != null)
            {
                AsyncOperation op = _pendingLoad;
                _pendingLoad = null;
                LoadScene(_pendingLevel);
                op._isDone = true;
            }
            foreach (Object obj in _toDestroy.ToList()) DestroyNow(obj);
            _toDestroy.Clear();
        }

        /// <summary>Sends OnApplicationPause to every active script, as when the app goes to the background and back.</summary>
        public static void ApplicationPause(bool paused)
        {
            // Only OnApplicationPause is sent here; Unity also sends OnApplicationFocus when the
            // app loses or regains focus.
            foreach (MonoBehaviour mb in AllBehaviours())
            {
                if (mb._onEnabled) Call(mb, "OnApplicationPause", paused);
            }
        }

        internal static AsyncOperation QueueLoad(int index)
        {
            _pendingLevel = index;
            return _pendingLoad = new AsyncOperation();
        }

        internal static void AddRoot(GameObject go)
        {
            if (!_roots.Contains(go)) _roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            _roots.Remove(go);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(_roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                for (int i = go.transform._children.Count - 1; i >= 0; i--) stack.Push(go.transform._children[i].gameObject);
            }
        }

        private static List<MonoBehaviour> AllBehaviours()
        {
            return AllObjects().ToList().SelectMany(go => go._components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Brings the messages of c up to date with its object's state: Awake, OnEnable, OnDisable.</summary>
        internal static void Sync(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.IsDead) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake");
            }
            bool enable = active && mb._awoken && mb.enabled && !mb.IsDead;
            if (enable && !mb._onEnabled)
            {
                mb._onEnabled = true;
                Call(mb, "OnEnable");
            }
            else if (!enable && mb._onEnabled)
            {
                mb._onEnabled = false;
                Call(mb, "OnDisable");
                if (!active) StopCoroutines(mb);
            }
        }

        /// <summary>
        /// The project's Script Execution Order settings: scripts of a lower order get their
        /// messages first when objects become active together; others count as 0.
        /// </summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        internal static void SyncTree(GameObject go)
        {
            if (Loading) return;
            var queue = new List<Component>();
            var stack = new Stack<GameObject>();
            stack.Push(go);
            while (stack.Count > 0)
            {
                GameObject next = stack.Pop();
                queue.AddRange(next._components);
                for (int i = next.transform._children.Count - 1; i >= 0; i--) stack.Push(next.transform._children[i].gameObject);
            }
            foreach (Component c in queue.OrderBy(c => ExecutionOrder.TryGetValue(c.GetType(), out int order) ? order : 0)) Sync(c);
        }

        internal static void QueueDestroy(Object obj)
        {
            _toDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go._components.ToArray()) DestroyNow(c);
                if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
                else _roots.Remove(go);
                go._destroyed = true;
                return;
            }
            var comp = (Component)obj;
            if (comp is MonoBehaviour mb)
            {
                if (mb._onEnabled)
                {
                    mb._onEnabled = false;
                    Call(mb, "OnDisable");
                }
                if (mb._awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb);
                _invokes.RemoveAll(i => i.target == mb);
            }
            comp._destroyed = true;
            comp.gameObject._components.Remove(comp);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            _invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            _invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return _invokes.Any(i => ReferenceEquals(i.target, target) && i.method == method);
        }

        internal static void AddAnimationEvent(GameObject target, string method, float delay)
        {
            _animationEvents.Add(new AnimationEvent { target = target, method = method, due = Time.realtimeSinceStartup + delay });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (ReferenceEquals(co._owner, owner)) co._stopped = true;
            }
        }

        private static void Advance(Coroutine co)
        {
            co._waiting = null;
            while (!co._stopped && co._stack.Count > 0)
            {
                IEnumerator top = co._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co._stopped = true;
                    return;
                }
                if (!more)
                {
                    co._stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                co.Wait(current);
                return;
            }
            co._done = true;
        }

        /// <summary>Calls a script's method by name, whatever its access, as Unity sends its messages.</summary>
        internal static void Call(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null) return;
            object[] values = m.GetParameters().Length == 0 ? null : args.Length == 1 ? args : new object[] { false };
            try
            {
                object result = m.Invoke(target, values);
                // Any message that returns an IEnumerator is run as a coroutine here, Awake and
                // Update included, while Unity runs only some messages, such as Start, that way.
                if (result is IEnumerator routine && target.gameObject.activeInHierarchy) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            return _methods[(type, name)] = found;
        }

        /// <summary>Logs an exception thrown by a script, as Unity does, and keeps it.</summary>
        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
    }
}
