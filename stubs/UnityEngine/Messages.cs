// Stand-in for the game engine (Unity): message dispatch (Awake, Update, ...) and the world with its frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Finds a message method by name on the most derived type first (private ones included), cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string message)
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue((type, message), out var m)) return m;
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == message && !x.IsGenericMethodDefinition && Fits(x.GetParameters()));
                return s_cache[(type, message)] = m;
            }
        }
        /// <summary>
        /// Only a method with no parameter, or one whose single parameter accepts a Collider2D, is
        /// found. Unity also calls messages with other parameters, such as
        /// OnCollisionEnter2D(Collision2D) or OnApplicationPause(bool), and this stub never finds
        /// or sends those.
        /// </summary>
        static bool Fits(ParameterInfo[] ps) => ps.Length == 0 || ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(Collider2D));

        internal static bool Has(object target, string message) => Find(target.GetType(), message) != null;

        // Calls the message; an exception is logged (and kept for the host) and the frame goes on, as in the engine.
        internal static void Send(object target, string message, object arg = null)
        {
            var m = Find(target.GetType(), message);
            if (m == null) return;
            try
            {
                var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is System.Collections.IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { World.Report(ex.InnerException ?? ex); }
        }
    }

    internal static class ListExt
    {
        // Removal by reference: Object.Equals treats any two destroyed objects as equal, as the engine does.
        internal static void RemoveRef<T>(this List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Behaviour> Live = new List<Behaviour>();       // enabled behaviours, in enable order
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> s_destroyQueue = new List<(Object, float)>();
        static readonly List<GameObject> s_pending = new List<GameObject>();
        static int s_suspend, s_prefab;
        internal static int Tick;                                                    // counts frame phases
        internal static string PendingScene;

        internal static void Report(Exception e)
        {
            Host.Errors.Add(e);
            Debug.LogException(e);
        }

        internal static void Register(GameObject go)
        {
            if (s_prefab > 0) { go._isAsset = true; return; }
            Objects.Add(go);
            if (s_suspend > 0) { go._pending = true; s_pending.Add(go); }
        }

        internal static void MarkAsset(GameObject go)
        {
            if (go._isAsset) return;
            go._isAsset = true;
            Objects.RemoveRef(go);
            foreach (var c in go._components)
                if (c is Behaviour b && b._onEnabled) { b._onEnabled = false; Live.RemoveRef(b); if (b is MonoBehaviour mb) mb.StopAllCoroutines(); }
            foreach (var t in go.transform._children) MarkAsset(t.gameObject);
        }

        internal static void BeginPrefab() => s_prefab++;
        internal static void EndPrefab() => s_prefab--;

        // While suspended (building a scene, copying a prefab) new objects get no message; Resume sends them.
        internal static void Suspend() => s_suspend++;
        internal static void Resume()
        {
            if (--s_suspend > 0) return;
            var list = s_pending.ToList();
            s_pending.Clear();
            foreach (var go in list) go._pending = false;
            foreach (var go in list) foreach (var c in go._components.ToArray()) if (c is Behaviour b) Refresh(b);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go._components.ToArray()) if (c is Behaviour b) Refresh(b);
            foreach (var t in go.transform._children.ToArray()) RefreshTree(t.gameObject);
        }

        // Brings a behaviour's messages in line with its state: Awake once when its object is first active,
        // OnEnable/OnDisable as enabled-and-active changes.
        internal static void Refresh(Behaviour b)
        {
            var go = b._gameObject;
            if (go == null || go._isAsset || go._pending) return;
            bool active = !b._destroyed && go.activeInHierarchy;
            if (active && !b._awoken)
            {
                b._awoken = true;
                Messages.Send(b, "Awake");
                active = !b._destroyed && go.activeInHierarchy;
            }
            bool on = active && b._enabled;
            if (on && !b._onEnabled)
            {
                b._onEnabled = true;
                Live.Add(b);
                Messages.Send(b, "OnEnable");
            }
            else if (!on && b._onEnabled)
            {
                b._onEnabled = false;
                Live.RemoveRef(b);
                Messages.Send(b, "OnDisable");
            }
            if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in Objects.ToArray())
            {
                if (go._destroyed || !includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go._components.ToArray())
                    if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void QueueDestroy(Object o, float delay) => s_destroyQueue.Add((o, Time.time + delay));

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go) DestroyObject(go);
            else if (o is Transform t) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead: " + t.name);
            else if (o is Component c) DestroyComponent(c);
            else o._destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b._onEnabled) { b._onEnabled = false; Live.RemoveRef(b); Messages.Send(b, "OnDisable"); }
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                if (b._awoken) Messages.Send(b, "OnDestroy");
            }
            c._destroyed = true;
            c._gameObject?._components.RemoveRef(c);
        }

        static void DestroyObject(GameObject go)
        {
            var all = new List<GameObject>();
            void Gather(GameObject g) { all.Add(g); foreach (var t in g.transform._children.ToArray()) Gather(t.gameObject); }
            Gather(go);
            foreach (var g in all) g._activeSelf = false;          // OnDisable for every enabled behaviour below
            RefreshTree(go);
            foreach (var g in all)
                foreach (var c in g._components.ToArray())
                    if (c is Behaviour b && b._awoken && !b._destroyed) { b._destroyed = true; Messages.Send(b, "OnDestroy"); }
            foreach (var g in all)
            {
                foreach (var c in g._components) c._destroyed = true;
                g._destroyed = true;
                Objects.RemoveRef(g);
            }
            var t0 = go.transform;
            t0._parent?._children.RemoveRef(t0);
            t0._parent = null;
        }

        // ---- the frame -------------------------------------------------------------------------------
        internal static void Step(float dt)
        {
            Time.Advance(dt);
            Host.RaiseFrameStarted();
            RunStarts();
            Tick++;
            // Each Step runs exactly one FixedUpdate pass and one physics step, using the frame's
            // delta time. Unity runs these on a fixed timestep instead, zero or more times per
            // frame, so behaviour that depends on that count can differ here.
            Send("FixedUpdate", b => b._started);
            Physics2D.Simulate(Time.deltaTime);
            Resume(Coroutine.Wait.Fixed);
            Tick++;
            RunStarts();
            Send("Update", null);
            Resume(Coroutine.Wait.Update);
            Tick++;
            Send("LateUpdate", b => b._started);
            Resume(Coroutine.Wait.EndOfFrame);
            Host.RaiseFrameEnded();
            FlushDestroys();
            // What the new scene destroyed while it loaded is gone before its first frame, so it gets no Start.
            if (PendingScene != null) { var s = PendingScene; PendingScene = null; SceneManager.Load(s); FlushDestroys(); }
        }

        static void RunStarts()
        {
            foreach (var b in Live.ToArray())
                if (b._onEnabled && !b._started) { b._started = true; Messages.Send(b, "Start"); }
        }

        static void Send(string message, Func<Behaviour, bool> filter)
        {
            foreach (var b in Live.ToArray())
            {
                if (!b._onEnabled || filter != null && !filter(b) || !Messages.Has(b, message)) continue;
                if (!b._started) { b._started = true; Messages.Send(b, "Start"); if (!b._onEnabled) continue; }
                Messages.Send(b, message);
            }
        }

        static void Resume(Coroutine.Wait phase)
        {
            int tick = Tick;
            foreach (var c in Coroutines.ToArray()) c.TryResume(phase, tick);
            Coroutines.RemoveAll(c => c.Done);
        }

        static void FlushDestroys()
        {
            var now = Time.time;
            var due = s_destroyQueue.Where(d => d.at <= now).ToList();
            s_destroyQueue.RemoveAll(d => d.at <= now);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void UnloadScene()
        {
            foreach (var go in Objects.ToArray())
                if (!go._destroyed && go.transform._parent == null && !go._dontDestroy) DestroyNow(go);
        }

        internal static void Reset()
        {
            // What is made while the world is destroyed (a singleton asked for in OnDestroy) goes too.
            for (int i = 0; i < 4 && Objects.Any(go => !go._destroyed); i++)
                foreach (var go in Objects.ToArray()) if (!go._destroyed && go.transform._parent == null) DestroyNow(go);
            Objects.Clear(); Live.Clear(); Coroutines.Clear(); s_destroyQueue.Clear(); s_pending.Clear();
            s_suspend = 0; s_prefab = 0; Tick = 0; PendingScene = null;
        }
    }
}
