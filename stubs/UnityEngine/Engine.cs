// Stand-in for the Unity player loop, for the host (example/ and tests/) only: it registers
// scenes and assets, runs frames (scene load, Start, FixedUpdate, Update, coroutines, Invokes,
// end of frame), passes input in and resets the whole world. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
            public bool done;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> created = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Routine> invokes = new List<Routine>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building, buildingAsset, cloning;
        internal static double time;
        internal static int frame;

        /// <summary>
        /// Registers an asset under its Resources path. Objects built for it are never live.
        /// </summary>
        public static void RegisterAsset(string path, Func<Object> build)
        {
            buildingAsset = true;
            try
            {
                assets[path] = build();
            }
            finally
            {
                buildingAsset = false;
            }
        }

        /// <summary>
        /// Every object in the world, in hierarchy order.
        /// </summary>
        public static IEnumerable<GameObject> Objects()
        {
            return roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        public static void SetTouch(bool held, float x, float y)
        {
            Input.mouseHeld = held;
            Input.mouse = new Vector3(x, y, 0);
        }

        public static void SetTilt(float x) => Input.tilt = new Vector3(x, 0, 0);

        /// <summary>
        /// The key goes up on the next frame.
        /// </summary>
        public static void KeyUp(KeyCode key) => Input.pendingKeyUp = key;

        /// <summary>
        /// PlayerPrefs are read from this file now and written to it on every Set.
        /// </summary>
        public static void UsePrefsFile(string path) => PlayerPrefs.Load(path);

        /// <summary>
        /// Destroys every object and forgets scenes, assets, PlayerPrefs, time, input and the store's
        /// and the ads' test switches.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList())
            {
                go.DestroyTree();
            }
            foreach (Object asset in assets.Values)
            {
                Object.Destroy(asset);
            }
            assets.Clear();
            live.Clear();
            created.Clear();
            routines.Clear();
            invokes.Clear();
            SceneManager.Clear();
            PlayerPrefs.Load(null);
            time = 0;
            frame = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.mouseHeld = false;
            Input.mouse = Input.tilt = Vector3.zero;
            Input.keyUp = Input.pendingKeyUp = null;
            AudioListener.pause = false;
            Purchasing.UnityPurchasing.paysForTest = false;
            Advertisements.Advertisement.skipsNext = false;
        }

        public static void RunFrame(float seconds)
        {
            SceneManager.LoadPending();
            live.RemoveAll(c => c.destroyed);
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Input.keyUp = Input.pendingKeyUp;
            Input.pendingKeyUp = null;

            foreach (Component c in Running(false))
            {
                c.started = true;
                Call(c, "Start");
            }
            if (Time.timeScale > 0)
            {
                foreach (Component c in Running(true))
                {
                    Call(c, "FixedUpdate");
                }
            }
            foreach (Component c in Running(true))
            {
                Call(c, "Update");
            }
            foreach (Routine r in routines.ToList())
            {
                bool due = r.frame < frame && (!(r.body.Current is WaitForSeconds) || (Time.timeScale > 0 && time + 1e-6 >= r.resumeAt));
                if (Alive(r) && !(r.body.Current is WaitForEndOfFrame) && due)
                {
                    Step(r);
                }
            }
            foreach (Routine r in invokes.ToList())
            {
                if (r.frame < frame && time + 1e-6 >= r.resumeAt)
                {
                    invokes.Remove(r);
                    if (Alive(r))
                    {
                        Call(r.owner, r.name);
                    }
                }
            }
            foreach (Routine r in routines.ToList())
            {
                if (Alive(r) && r.body.Current is WaitForEndOfFrame)
                {
                    Step(r);
                }
            }
            routines.RemoveAll(r => r.done);
            Input.keyUp = null;
        }

        static List<Component> Running(bool started)
        {
            return live.Where(c => !c.destroyed && c.started == started && c.gameObject.activeInHierarchy).ToList();
        }

        static bool Alive(Routine r)
        {
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
            {
                r.done = true;
            }
            return !r.done;
        }

        internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            var r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    r.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                r.done = true;
                Debug.LogError(e);
                return;
            }
            r.frame = frame;
            if (r.body.Current is WaitForSeconds wait)
            {
                r.resumeAt = time + wait.seconds;
            }
        }

        /// <summary>
        /// Calls the parameterless method of that name, public or private, if the type has one; an
        /// exception is logged and the frame goes on.
        /// </summary>
        internal static void Call(Component c, string name)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>
        /// Awake, then OnEnable if the component is still there and active.
        /// </summary>
        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed)
            {
                return;
            }
            c.awoken = true;
            live.Add(c);
            Call(c, "Awake");
            if (!c.destroyed && c.gameObject.activeInHierarchy)
            {
                Call(c, "OnEnable");
            }
        }

        // An object that has just become active: Awake on first activation, OnEnable every time.
        internal static void Activate(GameObject go)
        {
            if (building || cloning || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                if (!c.awoken)
                {
                    Wake(c);
                }
                else if (!c.destroyed && go.activeInHierarchy)
                {
                    Call(c, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!wasActive && go.activeInHierarchy)
            {
                Activate(go);
            }
            else if (wasActive && !go.activeInHierarchy)
            {
                routines.ForEach(r => Alive(r));
            }
        }

        // The whole scene stands: each active object, in creation order, goes live.
        internal static void SceneBuilt()
        {
            building = false;
            foreach (GameObject go in created.ToList())
            {
                foreach (Component c in go.components.ToList())
                {
                    if (!go.destroyed && go.activeInHierarchy)
                    {
                        Wake(c);
                    }
                }
            }
            created.Clear();
        }
    }
}
