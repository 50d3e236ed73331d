// Stand-in for Unity's player loop and scene manager: the lifecycle calls, the frame loop and scene loads, driven by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it registers scenes and prefabs, runs frames and feeds input.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Scene Persistent = new Scene("DontDestroyOnLoad");
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Action> pending = new List<Action>();
        internal static Scene building;
        internal static bool quitting;

        public static bool HasQuit { get; private set; }

        internal static Scene SceneForNew
        {
            get { return building ?? SceneManager.loaded.FirstOrDefault(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string name, GameObject prefab)
        {
            Resources.prefabs[name] = prefab;
        }

        /// <summary>
        /// A prefab belongs to no scene: it is never woken, updated or found.
        /// </summary>
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name) { scene = null };
        }

        /// <summary>
        /// Starts the game anew: every object is destroyed and no scene is loaded.
        /// </summary>
        public static void Reset()
        {
            objects.Where(go => go.transform.parent == null).ToList().ForEach(Object.Destroy);
            SceneManager.loaded.Clear();
            pending.Clear();
            DG.Tweening.DOTween.Running.Clear();
            HasQuit = quitting = false;
            Application.ClearLog();
        }

        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static float FrameTime
        {
            get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); }
        }

        public static void Frame()
        {
            var live = Live().ToList();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                if (Alive(b)) Call(b, "Start");
            }
            foreach (var b in live.Where(Alive))
            {
                Call(b, "Update");
            }
            DG.Tweening.DOTween.Tick(FrameTime);
            Input.pressed.Clear();
            var ops = pending.ToList();
            pending.Clear();
            ops.ForEach(op => op());
            if (quitting && !HasQuit)
            {
                Live().ToList().ForEach(b => Call(b, "OnApplicationQuit"));
                HasQuit = true;
            }
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            return objects.Where(go => go.InWorld && go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabledNow);
        }

        private static bool Alive(MonoBehaviour b)
        {
            return b && b.enabledNow;
        }

        internal static void Load(string name, bool additive)
        {
            pending.Add(() =>
            {
                if (!additive)
                {
                    SceneManager.loaded.ToList().ForEach(DestroyScene);
                }
                var scene = new Scene(name);
                SceneManager.loaded.Add(scene);
                building = scene;
                try
                {
                    scenes[name]();
                }
                finally
                {
                    building = null;
                }
                RootsOf(scene).ForEach(WakeTree);
            });
        }

        private static List<GameObject> RootsOf(Scene scene)
        {
            return objects.Where(go => go.transform.parent == null && go.scene == scene).ToList();
        }

        internal static void DestroyScene(Scene scene)
        {
            RootsOf(scene).ForEach(Object.Destroy);
            SceneManager.loaded.Remove(scene);
        }

        internal static void WakeTree(GameObject go)
        {
            go.BehavioursInHierarchy().ToList().ForEach(Wake);
        }

        /// <summary>
        /// Awake once, then OnEnable, for an active behaviour in a loaded scene; while a scene is
        /// being built they wait until all its objects are wired.
        /// </summary>
        internal static void Wake(MonoBehaviour b)
        {
            if (building != null || !b || !b.gameObject.InWorld || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b && !b.enabledNow && b.gameObject.activeInHierarchy)
            {
                b.enabledNow = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour b)
        {
            if (!b.enabledNow) return;
            b.enabledNow = false;
            Call(b, "OnDisable");
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Finds the callback by name, private ones of base classes included; an exception it
        /// throws is logged and the game goes on.
        /// </summary>
        internal static void Call(MonoBehaviour b, string name)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Runs a host action, such as a click, logging what it throws as the engine does.
        /// </summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public readonly string name;

        public Scene(string name)
        {
            this.name = name;
        }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>
    /// Loads take effect at the end of the frame, as in Unity.
    /// </summary>
    public static class SceneManager
    {
        internal static readonly List<Scene> loaded = new List<Scene>();

        public static int sceneCount
        {
            get { return loaded.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return loaded[index];
        }

        public static void LoadScene(string name)
        {
            LoadScene(name, LoadSceneMode.Single);
        }

        public static void LoadScene(string name, LoadSceneMode mode)
        {
            Player.Load(name, mode == LoadSceneMode.Additive);
        }

        public static void UnloadSceneAsync(string name)
        {
            Player.pending.Add(() => loaded.Where(s => s.name == name).ToList().ForEach(Player.DestroyScene));
        }
    }
}
