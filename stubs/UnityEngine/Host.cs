// Stand-in for the Unity engine's player loop: scenes built by registered builders, the
// MonoBehaviour life cycle, coroutines, Invoke and a frame loop with a fixed time step that the
// caller (the example, or a test) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static int loading;
        private static int nextScene = -1;

        /// <summary>Exceptions that game code threw inside the loop; they are logged, as the engine does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Runs once a frame after the scripts' Update (tweens hook in here).</summary>
        public static event Action Frame;

        public static int SceneIndex { get; private set; } = -1;

        /// <summary>The root objects of the scene and those kept across scenes; prefabs are not among them.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get { return roots.Where(r => !r.asset).ToList(); }
        }

        /// <summary>Registers a scene builder; the order of registration is the build index.</summary>
        public static void Register(string sceneName, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(sceneName, build));
        }

        /// <summary>Forgets every scene, object, key and pending call, as a new player would start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList())
            {
                Object.Destroy(go);
            }
            scenes.Clear();
            invokes.Clear();
            coroutines.Clear();
            keys.Clear();
            Errors.Clear();
            SceneIndex = nextScene = -1;
            Time.time = 0;
        }

        public static void RequestScene(string sceneName)
        {
            RequestScene(scenes.FindIndex(s => s.Key == sceneName));
        }

        /// <summary>As in the engine, the scene changes at the end of the current frame.</summary>
        public static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene " + index + " is not registered");
                return;
            }
            nextScene = index;
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in roots.Where(r => !r.keepOnLoad).ToList())
            {
                Object.Destroy(go);
            }
            SceneIndex = index;
            var before = new HashSet<GameObject>(roots);
            loading++;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                loading--;
            }
            List<GameObject> created = roots.Where(r => !before.Contains(r)).ToList();
            foreach (MonoBehaviour mb in created.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>()).ToList())
            {
                if (mb.gameObject.InScene)
                {
                    Awake(mb);
                }
            }
            foreach (GameObject go in created)
            {
                Sync(go);
            }
            StartPending();
        }

        /// <summary>Start runs before a script's first frame; returns the scripts that are live.</summary>
        private static List<MonoBehaviour> StartPending()
        {
            List<MonoBehaviour> live = SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(mb => mb.enabled).ToList();
            foreach (MonoBehaviour mb in live.Where(mb => !mb.started))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            return live;
        }

        /// <summary>Makes go an asset (a prefab): out of the scene, only copies of it live.</summary>
        public static void Prefab(GameObject go)
        {
            go.asset = true;
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static bool KeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>One frame: Start, Update, due invokes and coroutines, tweens, then a pending scene load.</summary>
        public static void Step()
        {
            // Every frame lasts exactly FrameTime, so deltaTime is always 0.02, unlike Unity,
            // where it follows real elapsed time.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            List<MonoBehaviour> live = StartPending();
            foreach (MonoBehaviour mb in live.Where(mb => !mb.destroyed && mb.isActiveAndEnabled))
            {
                Call(mb, "Update");
            }
            // An invoke runs in the first frame whose time is within half a frame of its due time,
            // so it can run up to 0.01 s early, which Unity does not do. For example, one due at
            // 0.045 runs in the frame at 0.04, because 0.045 <= 0.04 + 0.01.
            foreach (Pending p in invokes.Where(p => p.time <= Time.time + FrameTime / 2).ToList())
            {
                invokes.Remove(p);
                if (!p.owner.destroyed)
                {
                    Call(p.owner, p.method);
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && Ready(c.waitFor))
                {
                    Resume(c);
                }
            }
            Guard(() => Frame?.Invoke());
            keys.Clear();
            if (nextScene >= 0)
            {
                int index = nextScene;
                nextScene = -1;
                LoadScene(index);
            }
        }

        /// <summary>Lets that much game time pass, frame by frame.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            while (Time.time < end)
            {
                Step();
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return roots.ToList().Where(r => !r.asset).SelectMany(r => r.Walk());
        }

        /// <summary>
        /// Brings every script under go in line with its state: Awake when first active,
        /// OnEnable/OnDisable as it becomes active and enabled or stops being so.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            if (loading > 0)
            {
                return;
            }
            bool inScene = go.InScene;
            foreach (GameObject child in go.Walk().ToList())
            {
                foreach (MonoBehaviour mb in child.components.OfType<MonoBehaviour>().ToList())
                {
                    bool active = inScene && child.activeInHierarchy && !mb.destroyed;
                    if (active)
                    {
                        Awake(mb);
                    }
                    if (active && mb.enabled && !mb.enabledCalled)
                    {
                        mb.enabledCalled = true;
                        Call(mb, "OnEnable");
                    }
                    else if (!(active && mb.enabled) && mb.enabledCalled)
                    {
                        mb.enabledCalled = false;
                        Call(mb, "OnDisable");
                        if (!active)
                        {
                            coroutines.RemoveAll(c => c.owner == mb);
                        }
                    }
                }
            }
        }

        private static void Awake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
        }

        internal static void Retire(MonoBehaviour mb)
        {
            if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Call(mb, "OnDisable");
            }
            if (mb.awoken)
            {
                Call(mb, "OnDestroy");
            }
            coroutines.RemoveAll(c => c.owner == mb);
            invokes.RemoveAll(p => p.owner == mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        private static bool Ready(object waitFor)
        {
            if (waitFor is WaitForSeconds w)
            {
                // The same half-frame allowance applies here. WaitForSeconds(0.045) yielded at
                // time 0.1 sets until to 0.145 and resumes in the frame at 0.14, slightly before
                // Unity would.
                return Time.time >= w.until - FrameTime / 2;
            }
            if (waitFor is WWW www)
            {
                return www.isDone;
            }
            // Anything else yielded, including null or a Coroutine, resumes on the next frame.
            // Unity would instead make a yielded Coroutine wait until that coroutine finishes.
            return true;
        }

        private static void Resume(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (more && !c.owner.destroyed)
            {
                c.waitFor = c.routine.Current;
                if (c.waitFor is WaitForSeconds w)
                {
                    w.until = Time.time + w.seconds;
                }
            }
            else
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                found = methods[key] = FindDeclared(type, name);
            }
            return found;
        }

        private static MethodInfo FindDeclared(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null && m.GetParameters().Length == 0)
            {
                // A message declared as an IEnumerator, such as IEnumerator Start, is invoked, but
                // the enumerator it returns is dropped, so its body never runs. Unity would run
                // such a message as a coroutine.
                Call(mb, m, null);
            }
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            Guard(() =>
            {
                try
                {
                    m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            });
        }

        /// <summary>Like the engine, an exception in game code is logged and the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Debug.LogError(e);
            }
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = Host.FrameTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        A,
        C,
        R,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.KeyDown(key);
        }
    }
}
