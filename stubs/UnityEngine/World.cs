// Stand-in for Unity's engine: the object registry, script messages and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal sealed class SceneData { public int buildIndex = -1; public bool asset, ddol; }
        internal sealed class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }
        sealed class Load { public int index; public LoadSceneMode mode; public AsyncOperation op; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Animator> animators = new List<Animator>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly List<Load> loads = new List<Load>();
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static SceneData active, loading;
        internal static readonly SceneData ddol = new SceneData { ddol = true }, assets = new SceneData { asset = true };
        // Objects made while a scene builds: their scripts wake once the whole scene is there.
        internal static List<GameObject> deferList;
        internal static SceneData Target { get { return loading ?? active; } }

        internal static double time, unscaledTime;
        internal static float deltaTime, unscaledDeltaTime, timeScale = 1;
        internal static int frameCount;

        static World() { Clear(); }

        internal static void Clear()
        {
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyGameObject(go);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); cameras.Clear(); animators.Clear(); pendingStart.Clear();
            invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear(); loads.Clear(); builders.Clear(); contacts.Clear();
            loaded.Clear();
            active = new SceneData();
            loaded.Add(active);
            loading = null; deferList = null;
            time = unscaledTime = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour m) behaviours.Add(m);
            if (c is Collider2D col) colliders.Add(col);
            if (c is Camera cam) cameras.Add(cam);
            if (c is Animator a) animators.Add(a);
        }

        internal static bool Live(GameObject go)
        {
            return !go.destroyed && !go.dying && go.activeInHierarchy && !go.Scene.asset;
        }

        // --- Script messages, found by name on any access level, inherited ones too.
        static readonly Dictionary<(Type, string), (MethodInfo, Type)[]> methodCache = new Dictionary<(Type, string), (MethodInfo, Type)[]>();

        // Methods of that name with 0 or 1 parameter (with its type), most derived first.
        static (MethodInfo, Type)[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<(MethodInfo, Type)>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ps = m.GetParameters();
                    if (m.Name == name && !m.ContainsGenericParameters && ps.Length <= 1) list.Add((m, ps.Length == 1 ? ps[0].ParameterType : null));
                }
            return methodCache[(type, name)] = list.ToArray();
        }

        // Calls the method if the script has it; an exception is logged, as Unity does. IEnumerator
        // results run as coroutines.
        internal static bool Call(MonoBehaviour m, string name, object arg = null, bool withArg = false)
        {
            MethodInfo pick = null;
            bool pickTakesArg = false;
            foreach (var (mi, p) in Methods(m.GetType(), name))
            {
                if (p != null && withArg && (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg))) { pick = mi; pickTakesArg = true; break; }
                if (p == null && pick == null) pick = mi;
            }
            if (pick == null) return false;
            try
            {
                var result = pick.Invoke(m, pickTakesArg ? new[] { arg } : null);
                if (result is IEnumerator routine) m.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        // --- Activation: Awake on first activation, OnEnable/OnDisable as the script's state changes.
        internal static void Sync(GameObject go, bool deep)
        {
            if (go.deferred || go.destroyed) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour m) Sync(m);
            if (deep) foreach (var child in go.transform.children.ToArray()) Sync(child.gameObject, true);
        }

        internal static void Sync(MonoBehaviour m)
        {
            while (!m.destroyed && !m.owner.deferred)
            {
                if (m.dying || !Live(m.owner))
                {
                    if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable"); continue; }
                    foreach (var c in coroutines.ToArray()) if (c.owner == m) c.Stop();
                    return;
                }
                if (!m.awoken) { m.awoken = true; Call(m, "Awake"); continue; }
                if (m.enabled && !m.onEnabled)
                {
                    m.onEnabled = true;
                    if (!m.started && !m.startQueued) { m.startQueued = true; pendingStart.Add(m); }
                    Call(m, "OnEnable");
                    continue;
                }
                if (!m.enabled && m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable"); continue; }
                return;
            }
        }

        // Objects made by the engine (clones) arrive: they wake now, or with the scene being built.
        internal static void Arrive(List<GameObject> made)
        {
            if (deferList != null) { deferList.AddRange(made); return; }
            foreach (var go in made) go.deferred = false;
            foreach (var go in made) Sync(go, false);
        }

        // --- Finding live objects (active, in a scene, not an asset).
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in objects.ToArray())
            {
                if (!Live(go)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray()) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null || go.Scene.asset) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.scene = ddol;
        }

        // --- Destroying.
        internal static void DestroyLater(Object obj, float t)
        {
            if ((object)obj != null) pendingDestroy.Add(new KeyValuePair<Object, double>(obj, time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed || obj.dying) return;
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && go.Scene.asset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (obj is GameObject g) DestroyGameObject(g);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed || go.dying) return;
            var all = new List<GameObject>();
            Gather(go, all);
            foreach (var g in all) g.dying = true;
            foreach (var g in all) foreach (var c in g.components.ToArray()) { c.dying = true; if (c is MonoBehaviour m) Sync(m); }
            foreach (var g in all) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
            foreach (var g in all)
            {
                foreach (var c in g.components.ToArray()) Forget(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children) Gather(child.gameObject, all);
        }

        static void DestroyComponent(Component c)
        {
            c.dying = true;
            if (c is MonoBehaviour m) { Sync(m); if (m.awoken) Call(m, "OnDestroy"); }
            c.gameObject.components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                behaviours.Remove(m); pendingStart.Remove(m);
                invokes.RemoveAll(i => i.owner == m);
                foreach (var co in coroutines.ToArray()) if (co.owner == m) co.Stop();
            }
            if (c is Collider2D col) colliders.Remove(col);
            if (c is Camera cam) cameras.Remove(cam);
            if (c is Animator a) animators.Remove(a);
        }

        // --- Invoke on scaled time.
        internal static void AddInvoke(MonoBehaviour m, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { owner = m, method = method, due = time + delay, rate = rate });
        }

        // --- Scenes.
        internal static void RequestLoad(int index, LoadSceneMode mode, AsyncOperation op)
        {
            loads.Add(new Load { index = index, mode = mode, op = op });
        }

        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(index, out var builder))
            {
                Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && !go.dying && go.transform.parent == null && loaded.Contains(go.scene)) DestroyGameObject(go);
                loaded.Clear();
            }
            var scene = new SceneData { buildIndex = index };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single) active = scene;
            var list = new List<GameObject>();
            loading = scene; deferList = list;
            try { builder(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { loading = null; deferList = null; }
            foreach (var go in list) go.deferred = false;
            foreach (var go in list) Sync(go, false);
            SceneManager.RaiseLoaded(new Scene { data = scene }, mode);
        }

        // --- One frame.
        internal static void Step(float delta)
        {
            frameCount++;
            unscaledDeltaTime = delta;
            // The host's step times timeScale, with no upper cap, unlike Unity, which limits
            // deltaTime to Time.maximumDeltaTime.
            deltaTime = delta * timeScale;
            unscaledTime += delta;
            time += deltaTime;
            Input.BeginFrame();

            foreach (var m in pendingStart.ToArray())
            {
                if (m.destroyed) { pendingStart.Remove(m); continue; }
                if (!m.onEnabled) continue;
                pendingStart.Remove(m);
                m.started = true;
                Call(m, "Start");
            }

            // Triggers are checked exactly once per frame, before Update, and FixedUpdate is never
            // sent, unlike Unity, which runs physics and FixedUpdate on a fixed timestep (zero or
            // more times a frame).
            Triggers();

            foreach (var m in behaviours.ToArray()) if (m.started && m.onEnabled && !m.dying) Call(m, "Update");
            foreach (var a in animators.ToArray()) if (!a.destroyed) a.Advance(deltaTime);

            foreach (var inv in invokes.OrderBy(i => i.due).ToArray())
            {
                if (inv.due > time + 1e-6 || !invokes.Contains(inv)) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                // Fired on disabled scripts too, but not on inactive objects.
                if (Live(inv.owner.owner) && !inv.owner.dying && !Call(inv.owner, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }

            foreach (var c in coroutines.ToArray()) if (c.Ready()) c.Resume();

            foreach (var m in behaviours.ToArray()) if (m.started && m.onEnabled && !m.dying) Call(m, "LateUpdate");

            foreach (var d in pendingDestroy.ToArray())
                if (d.Value <= time + 1e-6) { pendingDestroy.Remove(d); DestroyNow(d.Key); }

            foreach (var load in loads.ToArray())
            {
                if (load.op != null)
                {
                    if (load.op.progress < 0.9f) load.op.progress = Math.Min(0.9f, load.op.progress + 0.3f);
                    if (load.op.progress < 0.9f || !load.op.allowSceneActivation) break;
                }
                loads.Remove(load);
                LoadNow(load.index, load.mode);
                if (load.op != null) { load.op.progress = 1; load.op.isDone = true; }
            }
        }

        // Pairs of enabled colliders on live objects whose world boxes overlap (one inside the
        // other's own hierarchy line excepted): Enter once, Stay every frame, Exit once.
        static void Triggers()
        {
            // Pairs are formed whatever their isTrigger setting, and with no Rigidbody2D involved,
            // unlike Unity, which sends trigger messages only when one of the two colliders is a
            // trigger and a Rigidbody2D is attached.
            var live = colliders.Where(c => c.enabled && !c.dying && Live(c.owner)).ToArray();
            var lo = new Vector3[live.Length];
            var hi = new Vector3[live.Length];
            for (int i = 0; i < live.Length; i++) { var b = live[i].bounds; lo[i] = b.min; hi[i] = b.max; }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var order = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if (lo[i].x < hi[j].x && hi[i].x > lo[j].x && lo[i].y < hi[j].y && hi[i].y > lo[j].y && !Related(live[i], live[j]))
                    { now.Add((live[i], live[j])); order.Add((live[i], live[j])); }
            foreach (var pair in contacts) if (!now.Contains(pair)) Touch(pair, "OnTriggerExit2D");
            foreach (var pair in order) if (!contacts.Contains(pair)) Touch(pair, "OnTriggerEnter2D");
            contacts = now;
            foreach (var pair in order) Touch(pair, "OnTriggerStay2D");
        }

        static bool Related(Collider2D a, Collider2D b)
        {
            for (var t = a.transform; t != null; t = t.parent) if (t == b.transform) return true;
            for (var t = b.transform; t != null; t = t.parent) if (t == a.transform) return true;
            return false;
        }

        static void Touch((Collider2D, Collider2D) pair, string message)
        {
            Tell(pair.Item1, pair.Item2, message);
            Tell(pair.Item2, pair.Item1, message);
        }

        // To the scripts on the collider's object and its parents (disabled scripts too, as Unity).
        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || self.dying || !Live(self.owner)) return;
            for (var t = self.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour m && m.awoken && !m.destroyed) Call(m, message, other, true);
        }

        internal static void SendToAll(string message, object arg, bool withArg)
        {
            foreach (var m in behaviours.ToArray()) if (m.awoken && !m.destroyed && Live(m.owner)) Call(m, message, arg, withArg);
        }
    }
}
