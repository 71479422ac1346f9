// Stand-in for the Unity engine's player loop and scene manager, not the engine itself. Engine.Frame runs
// one frame as Unity orders it: Start before a behaviour's first update, FixedUpdate (none while
// Time.timeScale is 0), Update, coroutines, then the Destroy calls and scene loads that fell due. Each
// frame is 0.02 s of scaled time. The host names the build's scenes and makes a scene's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The build's scenes by build index, and what makes a scene's root objects: both set by the host.</summary>
        public static string[] Scenes;
        public static Func<string, IEnumerable<GameObject>> MakeScene;
        /// <summary>Every object in a loaded scene; prefabs are in none.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static string activeScene;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly List<(GameObject obj, float at)> destroys = new List<(GameObject, float)>();
        static readonly List<(string scene, bool additive)> loads = new List<(string, bool)>();

        /// <summary>Runs one frame; true when it ended by loading a scene.</summary>
        public static bool Frame()
        {
            Time.time += 0.02f * Time.timeScale;
            Each("Start");
            if (Time.timeScale > 0) Each("FixedUpdate");
            Each("Update");
            foreach (var c in coroutines.ToArray())
            {
                if (Time.time < c.at) continue;
                coroutines.Remove(c);
                if (!c.owner.gameObject.destroyed && c.owner.gameObject.activeInHierarchy) Resume(c.owner, c.routine);
            }
            foreach (var d in destroys.ToArray())
            {
                if (Time.time < d.at) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            var due = loads.ToArray();
            loads.Clear();
            foreach (var (scene, additive) in due)
            {
                if (!additive)
                {
                    objects.ForEach(o => o.destroyed = true);
                    objects.Clear();
                    coroutines.Clear();
                    destroys.Clear();
                    activeScene = scene;
                }
                var roots = new List<GameObject>(MakeScene(scene));
                roots.ForEach(Add);
                roots.ForEach(Wake);
            }
            return due.Length > 0;
        }

        static void Each(string method)
        {
            foreach (GameObject o in objects.ToArray())
                foreach (Component c in o.components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || !b.enabled || !b.awake || !o.activeInHierarchy || o.destroyed) continue;
                    if (!b.started)
                    {
                        b.started = true;
                        Invoke(b, "Start");
                    }
                    if (method != "Start") Invoke(b, method);
                }
        }

        static void Invoke(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null) Call(b, m, null);
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        internal static void Add(GameObject o)
        {
            o.inScene = true;
            objects.Add(o);
            foreach (Transform child in o.transform) Add(child.gameObject);
        }

        /// <summary>Awake, once, for each behaviour of an active object in a scene.</summary>
        internal static void Wake(GameObject o)
        {
            if (!o.inScene || !o.activeInHierarchy) return;
            foreach (Component c in o.components.ToArray())
                if (c is MonoBehaviour b && !b.awake)
                {
                    b.awake = true;
                    Invoke(b, "Awake");
                }
            foreach (Transform child in o.transform) Wake(child.gameObject);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext()) coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Destroy(GameObject o, float t) => destroys.Add((o, Time.time + t));

        static void DestroyNow(GameObject o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            objects.Remove(o);
            o.transform.parent?.children.Remove(o.transform);
            foreach (Transform child in o.transform) DestroyNow(child.gameObject);
        }

        internal static void Load(string scene, bool additive) => loads.Add((scene, additive));
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>Loads are carried out at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene, buildIndex = Array.IndexOf(Engine.Scenes, Engine.activeScene) };
        public static void LoadScene(string sceneName) => Engine.Load(sceneName, false);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(Engine.Scenes[sceneBuildIndex]);
        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.Load(sceneName, mode == LoadSceneMode.Additive);
        public static void LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(Engine.Scenes[sceneBuildIndex], mode);
    }
}
