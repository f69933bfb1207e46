// Stand-in of the Unity engine (host): the frame loop, lifecycle messages, coroutines, Invoke, Destroy, Instantiate, scenes and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
#pragma warning disable SYSLIB0050 // the serializable flags tell which fields Unity would serialize

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// Resumes after LateUpdate of the frame, once the frame's work is done.
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// A running coroutine (what StartCoroutine returns; yield it to wait for its end).
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();   // nested IEnumerators, innermost last
        internal bool done;
        internal int kind;            // what it waits for: Engine.W*
        internal long frame;          // the frame it yielded in
        internal long eofFrame;
        internal double resumeAt;
        internal CustomYieldInstruction custom;
        internal Coroutine waitFor;
        internal Coroutine() { }
    }

    public static class Time
    {
        /// <summary>
        /// Outside FixedUpdate this always gives the fixed 1/60 s, and Time.time is just the frame
        /// count times that, so timing never depends on real time; Unity measures each frame's real
        /// duration and scales it by Time.timeScale, which this Time does not have.
        /// </summary>
        public static float deltaTime => Engine.inFixed ? Engine.fixedDeltaTime : Engine.FrameDelta;
        public static float fixedDeltaTime { get => Engine.fixedDeltaTime; set => Engine.fixedDeltaTime = value; }
        /// Seconds since the start (the fixed step's time inside FixedUpdate).
        public static float time => (float)(Engine.inFixed ? Engine.fixedTime : Engine.time);
    }

    /// The engine's state and its frame loop (internal; the host drives it through Host).
    internal static class Engine
    {
        internal const float FrameDelta = 1f / 60f;
        internal const int WFrame = 0, WSeconds = 1, WEndOfFrame = 2, WCustom = 3, WCoroutine = 4;

        internal static readonly List<GameObject> objects = new List<GameObject>();   // live scene objects, creation order
        internal static readonly List<GameObject> prefabs = new List<GameObject>();
        static long serialCounter;
        internal static int building;      // > 0 while a scene builder runs: no messages
        internal static int prefabDepth;   // > 0 while Host.Prefab builds a template

        internal static long frameCount;
        internal static double time, fixedTime;
        internal static float fixedDeltaTime = 0.02f;
        internal static bool inFixed, inEndOfFrame;

        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        sealed class InvokeEntry { public MonoBehaviour owner; public string name; public double due; public long seq; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static long invokeSeq;
        static readonly List<Object> pendingDestroy = new List<Object>();

        internal sealed class SceneEntry { public int index; public string name, path; public Action build; }
        internal static readonly List<SceneEntry> buildList = new List<SceneEntry>();
        internal static SceneEntry activeScene, pendingLoad;

        // ---------- reset ----------

        internal static void Reset()
        {
            // Live objects get OnDisable/OnDestroy, so game code drops its static event handlers.
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            foreach (GameObject g in objects) Kill(g);
            foreach (GameObject g in prefabs) Kill(g);
            objects.Clear(); prefabs.Clear();
            startQueue.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            buildList.Clear(); activeScene = null; pendingLoad = null;
            building = 0; prefabDepth = 0;
            frameCount = 0; time = 0; fixedTime = 0; fixedDeltaTime = 0.02f; inFixed = false; inEndOfFrame = false;
            SceneManager.ClearHandlers();
            Physics2D.ResetContacts();
            Resources.Reset();
            Input.Reset();
            PlayerPrefs.ResetCache();
            Screen.ResetState();
            Cursor.visible = true;
            EventSystems.EventSystem.ResetAll();
            Random.Reseed();
            DG.Tweening.TweenRunner.KillAll();
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
        }

        // ---------- objects ----------

        internal static void Register(GameObject g)
        {
            g.serial = ++serialCounter;
            g.prefab = prefabDepth > 0;
            (g.prefab ? prefabs : objects).Add(g);
        }

        /// Objects that get no messages now: templates, destroyed ones, and everything while a scene is built.
        static bool Quiet(GameObject g) => building > 0 || g.prefab || g.destroyed;

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
        }

        internal static IEnumerable<Component> ActiveComponents(Type type)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject g = objects[i];
                if (g.destroyed || !g.activeInHierarchy) continue;
                for (int j = 0; j < g.components.Count; j++)
                {
                    Component c = g.components[j];
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

        /// Unity gives serialized string, array and List fields an empty value, never null.
        internal static void FillEmptyFields(Component c)
        {
            for (Type t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsSerializedField(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    // Only string, array and List fields get an empty value in this stub; a null
                    // field whose type is a [Serializable] class stays null, while Unity creates
                    // an instance for it.
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType, false);

        static bool IsSerializableType(Type t, bool inCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return !inCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return !inCollection && IsSerializableType(t.GetGenericArguments()[0], true);
            if (IsEngineType(t)) return t.IsValueType;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericType || t.IsInterface) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System");
        }

        // ---------- lifecycle ----------

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !Quiet(c.owner) && c.owner.activeInHierarchy) Wake(mb);
        }

        /// Awake (once), then OnEnable if enabled, and a Start to come.
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (!mb.destroyed && mb.enabledFlag && !mb.enableSent && mb.owner.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
            if (!mb.started && !mb.queued && !mb.destroyed) { mb.queued = true; startQueue.Add(mb); }
        }

        /// Wakes the scripts of the given objects that are active and not awake yet (creation order).
        static void WakeAll(List<GameObject> list)
        {
            foreach (GameObject g in list)
            {
                if (Quiet(g) || !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy && (!mb.awoken || (mb.enabledFlag && !mb.enableSent)))
                        Wake(mb);
            }
        }

        /// Runs a change of activation or parenting, then sends OnDisable / Awake / OnEnable as the
        /// objects below root become inactive or active.
        internal static void ChangeHierarchy(GameObject root, Action mutate)
        {
            if (Quiet(root)) { mutate(); return; }
            List<GameObject> sub = root.transform.Subtree();
            var was = new bool[sub.Count];
            for (int i = 0; i < sub.Count; i++) was[i] = sub[i].activeInHierarchy;
            mutate();
            var woken = new List<GameObject>();
            for (int i = 0; i < sub.Count; i++)
            {
                bool now = sub[i].activeInHierarchy;
                if (was[i] && !now) Deactivated(sub[i]);
                else if (!was[i] && now) woken.Add(sub[i]);
            }
            WakeAll(woken);
        }

        static void Deactivated(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    StopCoroutines(mb, _ => true);
                    if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || Quiet(b.owner) || b.destroyed || !b.owner.activeInHierarchy) return;
            if (mb.enabledFlag) { if (!mb.awoken || !mb.enableSent) Wake(mb); }
            else if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
        }

        static bool Doomed(Component c) => c.destroyed || c.pendingDestroy || c.owner.destroyed || c.owner.pendingDestroy;

        static void StartPass()
        {
            int i = 0;
            while (i < startQueue.Count)
            {
                MonoBehaviour mb = startQueue[i];
                if (mb.destroyed || mb.started) { startQueue.RemoveAt(i); mb.queued = false; continue; }
                if (!mb.isActiveAndEnabled || Doomed(mb)) { i++; continue; }
                startQueue.RemoveAt(i);
                mb.queued = false;
                mb.started = true;
                Send(mb, "Start");
            }
        }

        static readonly string[] PhaseNames = { "FixedUpdate", "Update", "LateUpdate" };
        internal const int PFixed = 0, PUpdate = 1, PLate = 2;
        static readonly Dictionary<Type, MethodInfo[]> phaseCache = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo PhaseMethod(Type t, int phase)
        {
            if (!phaseCache.TryGetValue(t, out MethodInfo[] ms))
            {
                ms = new MethodInfo[PhaseNames.Length];
                for (int i = 0; i < ms.Length; i++) ms[i] = FindMethod(t, PhaseNames[i], 0);
                phaseCache[t] = ms;
            }
            return ms[phase];
        }

        /// Sends a per-frame message (FixedUpdate, Update, LateUpdate) to started, enabled scripts of active objects.
        static void RunPhase(int phase)
        {
            var list = new List<(MonoBehaviour, MethodInfo)>();
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject g = objects[i];
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is MonoBehaviour mb && mb.started && PhaseMethod(mb.GetType(), phase) is MethodInfo m) list.Add((mb, m));
            }
            foreach (var (mb, m) in list)
                if (!mb.destroyed && mb.enabledFlag && !mb.owner.destroyed && mb.owner.activeInHierarchy)
                {
                    object r = Call(mb, m, null, out bool ok);
                    if (ok && r is IEnumerator e) StartCoroutine(mb, e, PhaseNames[phase]);
                }
        }

        // ---------- messages ----------

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// The instance method of that name and parameter count, private and inherited ones included
        /// (the most derived first); argCount -1 takes any count.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methodCache.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 || m.GetParameters().Length == argCount)) { found = m; break; }
                if (found != null) break;
            }
            methodCache[(type, name, argCount)] = found;
            return found;
        }

        /// Calls a message on a script if it has it; an IEnumerator result runs as a coroutine.
        internal static void Send(MonoBehaviour mb, string message, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, hasArg ? 1 : 0);
            if (m == null) return;
            if (hasArg && arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) return;
            object r = Call(mb, m, hasArg ? new[] { arg } : null, out bool ok);
            if (ok && r is IEnumerator e) StartCoroutine(mb, e, message);
        }

        static object Call(object target, MethodInfo m, object[] args, out bool ok)
        {
            try { ok = true; return m.Invoke(target, args); }
            catch (TargetInvocationException e) { ok = false; LogException(e.InnerException ?? e); return null; }
        }

        /// An exception in game code is printed (as Unity's console shows it) and the frame goes on.
        internal static void LogException(Exception e)
        {
            Host.Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed) return null;
            if (!mb.owner.activeInHierarchy)
            {
                Host.Print("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, method = method };
            c.stack.Add(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(mb.GetType(), methodName, hasValue ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Host.Print("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object r = Call(mb, m, hasValue ? new[] { value } : null, out bool ok);
            return ok && r is IEnumerator e ? StartCoroutine(mb, e, methodName) : null;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)mb && !c.done && which(c)) { c.done = true; coroutines.Remove(c); }
        }

        /// Runs a coroutine up to its next yield and notes what it waits for.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack[c.stack.Count - 1];
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.RemoveAt(c.stack.Count - 1);
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.frame = frameCount;
                c.custom = null;
                c.waitFor = null;
                switch (y)
                {
                    case null: c.kind = WFrame; return;
                    case WaitForSeconds w: c.kind = WSeconds; c.resumeAt = time + w.seconds; return;
                    case WaitForEndOfFrame _: c.kind = WEndOfFrame; c.eofFrame = inEndOfFrame ? frameCount + 1 : frameCount; return;
                    case CustomYieldInstruction cy:
                        if (!KeepWaiting(cy)) continue;
                        c.kind = WCustom; c.custom = cy; return;
                    case Coroutine co:
                        if (co.done) continue;
                        c.kind = WCoroutine; c.waitFor = co; return;
                    case IEnumerator inner: c.stack.Add(inner); continue;
                    default: c.kind = WFrame; return;
                }
            }
        }

        static bool KeepWaiting(CustomYieldInstruction cy)
        {
            try { return cy.keepWaiting; }
            catch (Exception e) { LogException(e); return false; }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            // a coroutine waiting for this one (yield return StartCoroutine(...)) goes on at once
            foreach (Coroutine w in coroutines.ToArray())
                if (!w.done && w.kind == WCoroutine && ReferenceEquals(w.waitFor, c)) Advance(w);
        }

        static void CoroutinePhase()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready;
                switch (c.kind)
                {
                    case WFrame: ready = frameCount > c.frame; break;
                    case WSeconds: ready = frameCount > c.frame && time >= c.resumeAt - 1e-6; break;
                    case WCustom: ready = frameCount > c.frame && !KeepWaiting(c.custom); break;
                    case WCoroutine: ready = c.waitFor.done; break;
                    default: ready = false; break;
                }
                if (ready) Advance(c);
            }
        }

        static void EndOfFramePhase()
        {
            inEndOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.kind == WEndOfFrame && c.eofFrame <= frameCount) Advance(c);
            inEndOfFrame = false;
        }

        // ---------- Invoke ----------

        internal static void Invoke(MonoBehaviour mb, string name, float delay) =>
            invokes.Add(new InvokeEntry { owner = mb, name = name, due = time + delay, seq = ++invokeSeq });

        internal static void CancelInvoke(MonoBehaviour mb, string name) =>
            invokes.RemoveAll(e => e.owner == (object)mb && (name == null || e.name == name));

        static void InvokePhase()
        {
            var due = invokes.FindAll(e => e.due <= time + 1e-6);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (InvokeEntry e in due)
            {
                if (!invokes.Remove(e) || e.owner.destroyed) continue;
                MethodInfo m = FindMethod(e.owner.GetType(), e.name, 0);
                if (m == null) { Host.Print("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called."); continue; }
                Call(e.owner, m, null, out _);
            }
        }

        // ---------- Destroy ----------

        internal static void DestroyLater(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g) { if (g.pendingDestroy) return; g.pendingDestroy = true; }
            else if (o is Component c)
            {
                if (c is Transform) { Host.Print("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c.pendingDestroy) return;
                c.pendingDestroy = true;
            }
            pendingDestroy.Add(o);
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 100 && pendingDestroy.Count > 0; round++)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g) DestroyGameObject(g);
            else if (o is Component c) DestroyComponent(c);
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject g)
        {
            List<GameObject> sub = g.transform.Subtree();
            if (!Quiet(g))
            {
                foreach (GameObject s in sub)
                    foreach (Component c in s.components.ToArray())
                        if (c is MonoBehaviour mb && mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
                foreach (GameObject s in sub)
                    foreach (Component c in s.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            }
            g.transform.parentT?.childList.Remove(g.transform);
            foreach (GameObject s in sub)
            {
                s.destroyed = true;
                foreach (Component c in s.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) { StopCoroutines(mb, _ => true); CancelInvoke(mb, null); }
                }
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!Quiet(c.owner))
                {
                    if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                StopCoroutines(mb, _ => true);
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
            c.owner.components.Remove(c);
        }

        // ---------- Instantiate ----------

        internal static Object Instantiate(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.owner;
            if (src == null) return original.CloneAsset();

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> srcList = src.transform.Subtree();
            var copies = new List<GameObject>();
            foreach (GameObject s in srcList)
            {
                var d = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeSelfFlag = s.activeSelfFlag };
                if (s.transform is RectTransform) d.AddComponent(typeof(RectTransform));
                map[s] = d;
                map[s.transform] = d.transform;
                copies.Add(d);
            }
            for (int i = 1; i < srcList.Count; i++)
            {
                Transform dt = copies[i].transform, dp = (Transform)map[srcList[i].transform.parentT];
                dt.parentT = dp;
                dp.childList.Add(dt);
            }
            var pairs = new List<(Component, Component)>();
            for (int i = 0; i < srcList.Count; i++)
            {
                pairs.Add((srcList[i].transform, copies[i].transform));
                foreach (Component sc in srcList[i].components)
                {
                    if (sc is Transform || sc.destroyed) continue;
                    var dc = (Component)Activator.CreateInstance(sc.GetType(), true);
                    dc.owner = copies[i];
                    copies[i].components.Add(dc);
                    map[sc] = dc;
                    pairs.Add((sc, dc));
                }
            }
            foreach (var (sc, dc) in pairs) CopyFields(sc, dc, map);

            GameObject root = copies[0];
            root.name = src.name + "(Clone)";
            Transform rt = root.transform;
            if (parent != null) { rt.parentT = parent; parent.childList.Add(rt); }
            if (setPose) { rt.rotation = rotation; rt.position = position; }
            else if (parent == null) { rt.localRot = src.transform.rotation; rt.localPos = src.transform.position; }
            if (!Quiet(root)) WakeAll(copies);
            return map[original];
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NoCopyAttribute), false)) continue;
                    if (!engine && !IsSerializedField(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, engine, depth));
                }
            }
        }

        /// A field's value for the copy: objects of the copied hierarchy become their copies, arrays and
        /// lists new containers, serializable class instances new instances; anything else is kept.
        static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, engine, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map, engine, depth + 1));
                return n;
            }
            if (depth > 8) return v;
            if (IsEngineType(t) || (!engine && IsSerializableType(t, false)))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        // ---------- scenes ----------

        internal static SceneEntry FindScene(int index) => buildList.Find(s => s.index == index);
        internal static SceneEntry FindScene(string what) =>
            buildList.Find(s => s.name == what) ?? buildList.Find(s => s.path == what)
            ?? buildList.Find(s => s.path != null && (s.path.EndsWith("/" + what) || ("Assets/" + s.path + ".unity") == what));

        static void LoadNow(SceneEntry s)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.keepOnLoad) DestroyGameObject(g);
            objects.RemoveAll(g => g.destroyed);
            activeScene = s;
            Host.Print("scene loaded: " + s.index + " " + s.name);
            building++;
            try { s.build?.Invoke(); }
            finally { building--; }
            WakeAll(new List<GameObject>(objects));
            ProcessDestroys();
            SceneManager.Fire(new Scene(s.index, s.name, s.path), LoadSceneMode.Single);
            StartPass();
        }

        // ---------- the frame ----------

        internal static void Step()
        {
            frameCount++;
            time = frameCount * (double)FrameDelta;
            Input.NewFrame();
            StartPass();
            while (fixedTime + fixedDeltaTime <= time + 1e-9)
            {
                fixedTime += fixedDeltaTime;
                inFixed = true;
                try { RunPhase(PFixed); Physics2D.TriggerPass(); }
                finally { inFixed = false; }
            }
            StartPass();
            RunPhase(PUpdate);
            InvokePhase();
            CoroutinePhase();
            try { DG.Tweening.TweenRunner.Update(Time.deltaTime); }
            catch (Exception e) { LogException(e); }
            RunPhase(PLate);
            EndOfFramePhase();
            ProcessDestroys();
            if (pendingLoad != null)
            {
                SceneEntry s = pendingLoad;
                pendingLoad = null;
                LoadNow(s);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Additive is never passed anywhere: LoadScene in this stub has no mode argument, always
    /// replaces the scene and reports Single, unlike Unity, whose LoadScene can also take a
    /// LoadSceneMode.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int index;
        readonly string sceneName, scenePath;
        internal Scene(int index, string name, string path) { this.index = index; sceneName = name; scenePath = path; }
        public int buildIndex => index;
        public string name => sceneName ?? "";
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void ClearHandlers() => sceneLoaded = null;

        internal static void Fire(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null) return;
            foreach (Delegate d in sceneLoaded.GetInvocationList())
            {
                try { ((UnityAction<Scene, LoadSceneMode>)d)(scene, mode); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }

        public static Scene GetActiveScene()
        {
            Engine.SceneEntry s = Engine.activeScene;
            return s == null ? new Scene(-1, "", "") : new Scene(s.index, s.name, s.path);
        }

        /// Loads the scene at the end of the frame (by build index).
        public static void LoadScene(int sceneBuildIndex) => Request(Engine.FindScene(sceneBuildIndex), sceneBuildIndex.ToString());
        /// Loads the scene at the end of the frame (by name or path).
        public static void LoadScene(string sceneName) => Request(Engine.FindScene(sceneName), sceneName);

        static void Request(Engine.SceneEntry s, string what)
        {
            if (s == null) { Host.Print("scene not in the build list: " + what); return; }
            Engine.pendingLoad = s;
        }
    }
}
