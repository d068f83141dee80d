// Stand-in for the Unity engine's player loop. Time is simulated: frames of 1/60 s, run as fast as the
// machine goes. A frame: pending scene load; Start for new components; Update; coroutines; Invoke; tweens;
// 2D triggers and animation events; destruction at the frame's end; then the Task continuations
// the scripts started, on this same thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Runtime
    {
        /// <summary>
        /// Clock advances by exactly this on every frame, whatever the real elapsed time, whereas
        /// Unity measures each frame and its deltaTime varies.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public static double Clock { get; private set; }
        public static int FrameCount { get; private set; }
        public static TextWriter Output = Console.Out;
        public static bool QuitRequested;
        /// <summary>Per-frame hooks of the plug-in stand-ins (tweens, beat events).</summary>
        public static event Action OnFrame;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static int SuspendAwake;
        static readonly List<Component> _pendingAwake = new List<Component>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<Timer> _timers = new List<Timer>();
        static readonly EngineScheduler _scheduler = new EngineScheduler();

        class Timer { public MonoBehaviour Owner; public string Method; public Action Action; public double Due; public float Repeat; }

        /// <summary>Clears every object and timer: a fresh engine, as at the start of a run.</summary>
        public static void Reset()
        {
            foreach (var go in Roots.ToArray()) DestroyNow(go);
            Roots.Clear(); _pendingAwake.Clear(); _destroyQueue.Clear(); _timers.Clear();
            Physics2D.Reset(); QuitRequested = false; Clock = 0; FrameCount = 0;
            Input.Reset();
            SceneManagement.SceneManager.ResetState();
        }

        /// <summary>Runs an action the way the engine runs script code: Task continuations it starts come back to this thread.</summary>
        public static void Run(Action action)
        {
            var task = new Task(action);
            // Running the action as a Task on EngineScheduler makes that scheduler
            // TaskScheduler.Current, so an await inside it queues its continuation there. Drain
            // then runs those continuations at the end of a frame. Unity gets a similar result
            // through its main-thread SynchronizationContext, not a TaskScheduler.
            task.RunSynchronously(_scheduler);
            if (task.IsFaulted) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
        }

        public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Run(Frame); }
        public static void Seconds(double seconds) => Frames((int)Math.Round(seconds / FrameTime));

        static void Frame()
        {
            Clock += FrameTime; FrameCount++;
            Safe(SceneManagement.SceneManager.ProcessPending);
            foreach (var c in SceneComponents(false).ToArray())
                if (c is MonoBehaviour mb && c._awoken && !c._started && mb.isActiveAndEnabled && !c._destroyed && !_destroyQueue.Contains(c))
                {
                    c._started = true;
                    Safe(() => { if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e); });
                }
            // This frame loop calls only Update. FixedUpdate and LateUpdate, which Unity also
            // calls every frame, are never called here.
            foreach (var c in SceneComponents(false).ToArray())
                if (c is MonoBehaviour mb && c._started && mb.isActiveAndEnabled) Safe(() => Call(mb, "Update"));
            foreach (var c in SceneComponents(false).ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled)
                    foreach (var co in mb._coroutines.ToArray()) { if (!co.Done) Safe(co.Step); if (co.Done) mb._coroutines.Remove(co); }
            foreach (var t in _timers.Where(t => t.Due <= Clock + 1e-9).ToArray())
            {
                if (t.Repeat > 0) t.Due += t.Repeat; else _timers.Remove(t);
                if (t.Owner is object && t.Owner._destroyed) { _timers.Remove(t); continue; }
                if (t.Owner is null || t.Owner.isActiveAndEnabled) Safe(() => Invoke(t));
            }
            Safe(() => OnFrame?.Invoke());
            // Triggers are tested once per frame, after Update, coroutines and Invoke. Unity
            // instead steps 2D physics on its fixed timestep ahead of Update, so its trigger
            // messages arrive before that frame's Update.
            Safe(Physics2D.Step);
            Safe(FlushDestroy);
            Safe(_scheduler.Drain);
        }

        /// <summary>As in Unity, an exception in one script's callback is logged and the frame goes on.</summary>
        static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void Invoke(Timer t) { if (t.Action != null) t.Action(); else Call(t.Owner, t.Method); }

        internal static void After(float seconds, Action action) => _timers.Add(new Timer { Action = action, Due = Clock + seconds });
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            _timers.Add(new Timer { Owner = owner, Method = method, Due = Clock + Math.Max(time, 0), Repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) => _timers.RemoveAll(t => t.Owner == (object)owner && (method == null || t.Method == method));

        #region Messages
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return _methods[(type, name)] = m;
        }
        /// <summary>Calls a message method by name, as Unity does (Awake, Update, OnTriggerEnter2D, animation events...).</summary>
        public static object Call(MonoBehaviour target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
            }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }
        #endregion

        #region Hierarchy
        internal static IEnumerable<Transform> SceneTransforms(bool includeInactive)
        {
            foreach (var root in Roots.ToArray())
                if (!root._asset && !root._destroyed)
                    foreach (var t in Walk(root.transform, includeInactive)) yield return t;
        }
        static IEnumerable<Transform> Walk(Transform t, bool includeInactive)
        {
            if (t._destroyed || (!includeInactive && !t.gameObject._activeSelf)) yield break;
            yield return t;
            foreach (var c in t.Children.ToArray()) foreach (var x in Walk(c, includeInactive)) yield return x;
        }
        internal static IEnumerable<Component> SceneComponents(bool includeInactive) =>
            SceneTransforms(includeInactive).SelectMany(t => t.gameObject._components.ToArray()).Where(c => !c._destroyed);

        internal static void MarkAsset(GameObject go)
        {
            foreach (var t in Walk(go.transform, true)) { t.gameObject._asset = true; _pendingAwake.RemoveAll(c => c.gameObject == t.gameObject); }
            Roots.Remove(go);
        }
        /// <summary>Makes a tree a prefab asset: out of the scene, never awoken or updated; Instantiate copies it.</summary>
        public static GameObject MakePrefab(GameObject go) { MarkAsset(go); return go; }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject._asset) return;
            if (SuspendAwake > 0) { _pendingAwake.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Awake(c);
        }
        /// <summary>Holds Awake back while a scene is built, then wakes every object in hierarchy order.</summary>
        public static void BeginBuild() => SuspendAwake++;
        public static void EndBuild()
        {
            if (--SuspendAwake > 0) return;
            var pending = _pendingAwake.ToArray(); _pendingAwake.Clear();
            foreach (var c in pending) if (!c._destroyed && !c.gameObject._asset && c.gameObject.activeInHierarchy) Awake(c);
        }
        internal static void AwakeTree(GameObject go)
        {
            if (go._asset || SuspendAwake > 0) return;
            foreach (var t in Walk(go.transform, false).ToArray())
                foreach (var c in t.gameObject._components.ToArray()) if (!c._awoken) Awake(c);
            _pendingAwake.RemoveAll(c => c._awoken);
        }
        static void Awake(Component c)
        {
            if (c._awoken || c._destroyed) return;
            c._awoken = true;
            if (c is MonoBehaviour mb)
            {
                Call(mb, "Awake");
                if (mb.isActiveAndEnabled && !mb._destroyed) Call(mb, "OnEnable");
            }
            else if (c is Animator { DefaultState: not null } animator) animator.Play(animator.DefaultState);
        }
        internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (go._asset) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now)
            {
                if (SuspendAwake > 0) { foreach (var t in Walk(go.transform, false)) foreach (var c in t.gameObject._components) if (!c._awoken && !_pendingAwake.Contains(c)) _pendingAwake.Add(c); return; }
                foreach (var t in Walk(go.transform, false).ToArray())
                    foreach (var c in t.gameObject._components.ToArray())
                    {
                        if (!c._awoken) Awake(c);
                        else if (c is MonoBehaviour mb && mb.enabled) Call(mb, "OnEnable");
                    }
            }
            else
            {
                foreach (var t in Walk(go.transform, true).ToArray())
                    foreach (var c in t.gameObject._components.ToArray())
                        if (c is MonoBehaviour mb && c._awoken && mb.enabled)
                        {
                            mb.StopAllCoroutines();
                            Call(mb, "OnDisable");
                        }
                Physics2D.Deactivated(go);
            }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject._asset || !b._awoken || !b.gameObject.activeInHierarchy) return;
            if (b is MonoBehaviour mb) Call(mb, b.enabled ? "OnEnable" : "OnDisable");
            if (b is Collider2D && !b.enabled) Physics2D.Deactivated(b.gameObject);
        }
        #endregion

        #region Destroy
        internal static void QueueDestroy(Object o) { if (!_destroyQueue.Contains(o)) _destroyQueue.Add(o); }
        static void FlushDestroy()
        {
            while (_destroyQueue.Count > 0)
            {
                var o = _destroyQueue[0]; _destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object o)
        {
            if (o._destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) { bool a = true; go._activeSelf = false; HierarchyActiveChanged(go, a); }
                foreach (Transform child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb && c._awoken) { mb.StopAllCoroutines(); Call(mb, "OnDestroy"); }
                    c._destroyed = true;
                }
                _timers.RemoveAll(t => t.Owner != null && t.Owner.gameObject == go);
                var p = go.transform._parent;
                if (p != null) p.Children.Remove(go.transform); else Roots.Remove(go);
                go._destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb && c._awoken) { mb.StopAllCoroutines(); if (mb.isActiveAndEnabled) Call(mb, "OnDisable"); Call(mb, "OnDestroy"); }
                if (c is Collider2D) Physics2D.Deactivated(c.gameObject);
                c._destroyed = true;
                c.gameObject._components.Remove(c);
            }
            else o._destroyed = true;
        }
        #endregion

        /// <summary>OnApplicationPause(paused) to every live script, as the app goes to the background and back.</summary>
        public static void ApplicationPause(bool paused) => Run(() =>
        {
            foreach (var c in SceneComponents(true).ToArray()) if (c is MonoBehaviour mb && c._awoken) Call(mb, "OnApplicationPause", paused);
        });

        class EngineScheduler : TaskScheduler
        {
            readonly Queue<Task> _queue = new Queue<Task>();
            protected override void QueueTask(Task task) { lock (_queue) _queue.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool previouslyQueued) => !previouslyQueued && TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() { lock (_queue) return _queue.ToArray(); }
            public void Drain()
            {
                while (true)
                {
                    Task t;
                    lock (_queue) { if (_queue.Count == 0) return; t = _queue.Dequeue(); }
                    TryExecuteTask(t);
                }
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal IEnumerator Root;
        object _waiting;
        public bool Done { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; Root = routine; _stack.Push(routine); }
        internal void Stop() { Done = true; _stack.Clear(); }

        /// <summary>Resumes the routine if what it waits on is over; runs until its next wait.</summary>
        internal void Step()
        {
            if (Done) return;
            if (_waiting != null && !IsOver(_waiting)) return;
            _waiting = null;
            while (_stack.Count > 0 && !Done)
            {
                var top = _stack.Peek();
                bool more = top.MoveNext();
                if (Done) return;
                if (!more) { _stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { _stack.Push(nested); continue; }
                if (y is WaitForSeconds w) w.Due = Runtime.Clock + w.Seconds - 1e-9;
                if ((y is Coroutine || y is AsyncOperation) && IsOver(y)) continue;
                _waiting = y ?? this;
                _waitFrame = Runtime.FrameCount;
                return;
            }
            Done = true;
        }

        int _waitFrame;
        bool IsOver(object y)
        {
            switch (y)
            {
                case WaitForSeconds w: return Runtime.Clock >= w.Due;
                case Coroutine c when c != this: return c.Done;
                case AsyncOperation a: return a.isDone;
                default: return Runtime.FrameCount > _waitFrame;
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float Seconds; internal double Due;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
}
