// Stand-in for what the Unity player does around the scripts: the host's API (this class; the pointer and screen
// part is in InputHost.cs).
//   Reset()                         ends every object, forgets scenes, time 0, timeScale 1, PlayerPrefs cleared,
//                                   Random re-seeded, input cleared, onReset hooks run.
//   RegisterScene(name, build)      the host's stand-in for a scene asset: SceneManager.LoadScene(name) runs build.
//   Start(firstScene = null)        runs the [RuntimeInitializeOnLoadMethod] methods, then loads firstScene.
//   Step(dt), Run(seconds, dt), RunUntil(done, maxSeconds, dt)   frames of dt seconds (1/30 by default).
//   Build(build)                    objects made inside get Awake/OnEnable only when build returns (fields set first).
//   Fill(component)                 gives its empty engine-typed serialized fields blank placeholder objects.
//   errors                          exceptions thrown by scripts (logged and passed over, as Unity does).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        public static readonly List<Exception> errors = new List<Exception>();
        internal static Action tweenUpdate;
        internal static Action onReset;

        static partial void ResetInput();

        public static void Reset()
        {
            Engine.Clear();
            SceneManager.Reset();
            AudioSource.playing.Clear();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Random.InitState(Random.ResetSeed);
            errors.Clear();
            ResetInput();
            onReset?.Invoke();
        }

        public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;

        public static void Start(string firstScene = null)
        {
            foreach (var m in InitMethods())
            {
                try
                {
                    m.Invoke(null, null);
                }
                catch (Exception e)
                {
                    Engine.Error(e);
                }
            }
            if (firstScene != null) SceneManager.LoadScene(firstScene);
        }

        // Static methods marked [RuntimeInitializeOnLoadMethod] in the assemblies that use the engine, loading the
        // ones referenced by loaded assemblies (a test assembly references Game before it is loaded).
        static List<MethodInfo> InitMethods()
        {
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            if (Assembly.GetEntryAssembly() is Assembly entry) queue.Enqueue(entry);
            var found = new List<MethodInfo>();
            string stubs = typeof(Host).Assembly.GetName().Name;
            while (queue.Count > 0)
            {
                var a = queue.Dequeue();
                if (a.IsDynamic || !seen.Add(a.FullName)) continue;
                var refs = a.GetReferencedAssemblies();
                if (a != typeof(Host).Assembly && !refs.Any(r => r.Name == stubs)) continue;
                foreach (var r in refs)
                {
                    try
                    {
                        queue.Enqueue(Assembly.Load(r));
                    }
                    catch (Exception)
                    {
                    }
                }
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var t in types)
                {
                    if (t.ContainsGenericParameters) continue;
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null && m.GetParameters().Length == 0) found.Add(m);
                    }
                }
            }
            return found;
        }

        public static void Step(float dt = 1f / 30)
        {
            Engine.inStep = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = dt;
                Time.deltaTime = dt * Time.timeScale;
                Time.timeD += Time.deltaTime;
                AudioSource.Advance(Time.deltaTime);
                Safe(Input.BeginFrame);
                Safe(EventSystem.ProcessPointer);
                Engine.StartPhase();
                Engine.UpdatePhase();
                Engine.CoroutinePhase();
                Safe(tweenUpdate);
                Engine.InvokePhase();
                Safe(Physics2D.CheckTriggers);
                Safe(Camera.PostRenderAll);
                SceneManager.LoadPending();
                Engine.DestroyPhase();
                Safe(Input.EndFrame);
            }
            finally
            {
                Engine.inStep = false;
            }
        }

        static void Safe(Action phase)
        {
            try
            {
                phase?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Error(e);
            }
        }

        public static void Run(float seconds, float dt = 1f / 30)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-3);
            for (int i = 0; i < n; i++) Step(dt);
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1f / 30)
        {
            double t = 0;
            while (!done() && t < maxSeconds - 1e-6)
            {
                Step(dt);
                t += dt;
            }
            return done();
        }

        public static void Build(Action build)
        {
            Engine.holdDepth++;
            try
            {
                build();
            }
            finally
            {
                if (--Engine.holdDepth == 0) Engine.ReleaseHeld();
            }
        }

        // For each public or [SerializeField] instance field that is null and typed as an engine/library type
        // (GameObject, Transform, a component other than Camera, Sprite, Material, AudioClip, Texture2D): a child
        // object named after the field, or a blank asset of that name. Game types, arrays and lists are left alone.
        public static T Fill<T>(T c) where T : Component
        {
            var stubs = typeof(Host).Assembly;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags))
                {
                    var ft = f.FieldType;
                    if (f.IsInitOnly || ft.Assembly != stubs || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (f.GetValue(c) != null) continue;
                    object value = Placeholder(c, f.Name, ft);
                    if (value != null) f.SetValue(c, value);
                }
            }
            return c;
        }

        static object Placeholder(Component owner, string name, Type type)
        {
            if (type == typeof(GameObject)) return Child(owner, name, null);
            if (typeof(Transform).IsAssignableFrom(type)) return Child(owner, name, type == typeof(RectTransform) ? type : null).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Camera)) return null;
                // UI components sit on a RectTransform, as in Unity.
                return Child(owner, name, type.Namespace == "UnityEngine.UI" ? typeof(RectTransform) : null).AddComponent(type);
            }
            Object asset = null;
            if (type == typeof(AudioClip)) asset = new AudioClip(name, Resources.PlaceholderClipLength);
            else if (type == typeof(Texture2D)) asset = new Texture2D(1, 1);
            else if (type == typeof(Sprite) || type == typeof(Material)) asset = (Object)Activator.CreateInstance(type, true);
            if (asset != null) asset.name = name;
            return asset;
        }

        static GameObject Child(Component owner, string name, Type rect)
        {
            var go = rect == null ? new GameObject(name) : new GameObject(name, rect);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
