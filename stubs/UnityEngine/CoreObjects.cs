// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject:
// live objects with components, activity, enable state and the messages Unity sends them (see Engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class Object
    {
        string objectName = "";
        internal bool destroyed, dying;

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return !Alive(b);
            if ((object)b == null) return !Alive(a);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other == null ? !Alive(this) : ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        // Outside a frame the object goes at once; inside one, at the end of the frame.
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (t > 0f) Engine.timedDestroy.Add((obj, Time.timeD + t));
            else if (Engine.inStep) Engine.pendingDestroy.Add(obj);
            else Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go)) go.transform.root.gameObject.dontDestroy = true;
        }

        // Components on active objects, as in Unity.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are collected. So FindObjectsOfType<GameObject>() gives an empty
            // array here, while Unity returns the active GameObjects.
            var found = new List<T>();
            foreach (var go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components)
                {
                    if (c is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        readonly Transform tr;
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, null) { }

        // Live at once, in the current scene. Asking for RectTransform gives the object a RectTransform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            this.components.Add(tr);
            Engine.objects.Add(this);
            if (components == null) return;
            foreach (var t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !dying && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.RefreshTree(tr);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is read here. Unity's attribute can
                // name up to three types and adds each one that is missing.
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            if (c is Behaviour b)
            {
                if (Engine.holdDepth > 0)
                {
                    b.held = true;
                    Engine.held.Add(b);
                }
                else Engine.Refresh(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        // This object first, then its children depth first; inactive ones only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(tr, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (includeInactive || t.gameObject.activeInHierarchy)
            {
                foreach (var c in t.gameObject.components)
                {
                    if (c is T x) list.Add(x);
                }
            }
            foreach (var child in t.children)
            {
                Collect(child, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            // Components on inactive objects in the parent chain are found here too. Unity's
            // GetComponentInParent without includeInactive only returns components on active
            // GameObjects.
            for (var t = tr; t != null; t = t.parentT)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        // awoken: Awake was sent; enabledSent: OnEnable was sent and OnDisable not yet; held: added inside Host.Build.
        internal bool awoken, enabledSent, held;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (go != null) Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;

        // Hooks for engine-side behaviours (the stand-ins' own Awake/OnEnable/OnDisable/OnDestroy).
        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> running = new List<Coroutine>();

        internal override void EngineAwake() => Engine.Call(this, "Awake");
        internal override void EngineEnable() => Engine.Call(this, "OnEnable");
        internal override void EngineDisable() => Engine.Call(this, "OnDisable");
        internal override void EngineDestroy() => Engine.Call(this, "OnDestroy");

        // Runs to its first yield at once, as in Unity. An inactive object cannot start one.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (dying || destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            running.Add(c);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Engine.Finish(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var c in running.ToArray()) Engine.Finish(c);
        }

        // Calls the method of that name (any visibility, no parameters) after `time` seconds of game time.
        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, due = Time.timeD + time });

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// A ScriptableObject here is a plain object that gets no Awake, OnEnable or OnDestroy
    /// messages. Unity sends these to its ScriptableObjects when they are created and destroyed.
    /// </summary>
    public class ScriptableObject : Object
    {
    }
}
