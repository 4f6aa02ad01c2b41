// Stand-in for Unity's player loop internals: the live objects, message dispatch by name, enable/disable
// bookkeeping, destruction, and the per-frame phases that Host.Step runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(Object obj, double due)> timedDestroy = new List<(Object, double)>();
        internal static readonly List<Behaviour> held = new List<Behaviour>();
        internal static int holdDepth;
        internal static bool inStep;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<string> reported = new HashSet<string>();

        // A script's exception is logged and the frame goes on, as in Unity; Host.errors keeps them.
        internal static void Error(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Host.errors.Add(e);
            // Only the first exception with the same type, message and top stack line is printed
            // here, though every one is still added to Host.errors. Unity's console logs each one.
            string key = e.GetType().Name + e.Message + e.StackTrace?.Split('\n')[0];
            if (reported.Add(key)) Console.WriteLine("Exception: " + e);
        }

        // The method of that name on the type or a base (any visibility), with 0 or 1 parameter.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.GetParameters().Length > 1 || m.ContainsGenericParameters) continue;
                    if (found == null || m.GetParameters().Length == 1) found = m;
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            object result;
            try
            {
                result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (Exception e)
            {
                Error(e);
                return;
            }
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        internal static void Send(GameObject go, string message, object arg = null)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, message, arg);
            }
        }

        internal static void SendToEnabled(GameObject go, string message, object arg = null)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, message, arg);
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable in line with its object's activity and its enabled flag.
        internal static void Refresh(Behaviour b)
        {
            if (b.held || b.destroyed) return;
            var go = b.gameObject;
            if (!b.dying && go.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                b.EngineAwake();
            }
            bool on = !b.dying && b.awoken && b.enabled && go.activeInHierarchy;
            if (on && !b.enabledSent)
            {
                b.enabledSent = true;
                b.EngineEnable();
            }
            else if (!on && b.enabledSent)
            {
                b.enabledSent = false;
                b.EngineDisable();
            }
            // An inactive object runs no coroutines.
            if (b is MonoBehaviour mb && (b.dying || !go.activeInHierarchy)) mb.StopAllCoroutines();
        }

        internal static void RefreshTree(Transform t)
        {
            foreach (var c in t.gameObject.components.ToArray())
            {
                if (c is Behaviour b) Refresh(b);
            }
            foreach (var child in t.children.ToArray()) RefreshTree(child);
        }

        // Ends Host.Build's hold: Awake/OnEnable in creation order for what is active.
        internal static void ReleaseHeld()
        {
            var list = held.ToArray();
            held.Clear();
            foreach (var b in list) b.held = false;
            foreach (var b in list) Refresh(b);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj) || obj.dying) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go.transform, all);
                foreach (var g in all) g.dying = true;
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is Behaviour b) Refresh(b);
                    }
                }
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is Behaviour b && b.awoken) b.EngineDestroy();
                    }
                }
                go.transform.Detach();
                foreach (var g in all)
                {
                    foreach (var c in g.components) Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is ignored here without any message. Unity also refuses
                // it, but it logs an error.
                if (c is Transform) return;
                c.dying = true;
                if (c is Behaviour b)
                {
                    Refresh(b);
                    if (b.awoken) b.EngineDestroy();
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                behaviours.Remove(mb);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
            }
        }

        static void Subtree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var child in t.children) Subtree(child, list);
        }

        // Runs a coroutine to its next yield and notes what it waits for.
        internal static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Error(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            object current = c.routine.Current;
            c.yieldFrame = Time.frameCount;
            if (current is WaitForSeconds w) c.until = Time.timeD + w.seconds;
            // A plain IEnumerator runs as a nested coroutine.
            else if (current is IEnumerator nested && !(current is CustomYieldInstruction)) current = c.owner.StartCoroutine(nested);
            c.wait = current;
        }

        internal static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.running.Remove(c);
            coroutines.Remove(c);
        }

        // Waits are checked from the frame after the yield on.
        static bool Ready(Coroutine c)
        {
            if (c.yieldFrame >= Time.frameCount) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.timeD >= c.until - 1e-5;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case YieldInstruction yi: return !yi.KeepWaiting();
                default: return true;
            }
        }

        internal static void StartPhase()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started || !mb.enabledSent || mb.dying || mb.destroyed) continue;
                mb.started = true;
                Call(mb, "Start");
            }
        }

        internal static void UpdatePhase()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabledSent && !mb.destroyed && FindMethod(mb.GetType(), "Update") != null) Call(mb, "Update");
            }
        }

        internal static void CoroutinePhase()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready;
                try
                {
                    ready = Ready(c);
                }
                catch (Exception e)
                {
                    Error(e);
                    Finish(c);
                    continue;
                }
                if (ready) Advance(c);
            }
        }

        internal static void InvokePhase()
        {
            var due = invokes.FindAll(i => i.due <= Time.timeD + 1e-5);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (var i in due)
            {
                if (!invokes.Remove(i) || !Object.Alive(i.owner)) continue;
                var m = FindMethod(i.owner.GetType(), i.method);
                if (m == null)
                {
                    Debug.LogError($"Trying to Invoke method: {i.owner.GetType().Name}.{i.method} couldn't be called.");
                    continue;
                }
                Call(i.owner, i.method);
            }
        }

        internal static void DestroyPhase()
        {
            foreach (var t in timedDestroy.FindAll(t => t.due <= Time.timeD + 1e-5))
            {
                timedDestroy.Remove(t);
                pendingDestroy.Add(t.obj);
            }
            while (pendingDestroy.Count > 0)
            {
                var obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void Clear()
        {
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parentT == null) DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            held.Clear();
            holdDepth = 0;
            inStep = false;
            reported.Clear();
        }
    }
}
