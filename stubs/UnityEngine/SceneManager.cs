// Stand-in for Unity's UnityEngine.SceneManagement: the scene list in build order and scene
// loading. The host registers each scene with the code that builds it. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int pending = -1;
        internal static int loaded;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>
        /// The load happens at the start of the next frame.
        /// </summary>
        public static void LoadScene(int index) => pending = index;

        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            LoadScene(index);
        }

        public static string SceneName(int index) => scenes[index].name;

        internal static void Clear()
        {
            scenes.Clear();
            pending = -1;
            loaded = 0;
        }

        // Every object not kept by DontDestroyOnLoad goes, then the scene is built and goes live.
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            loaded = pending;
            pending = -1;
            foreach (GameObject go in Engine.roots.ToList().Where(go => !go.kept))
            {
                go.DestroyTree();
            }
            Engine.building = true;
            scenes[loaded].build();
            Engine.SceneBuilt();
        }
    }
}
