// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes built in code by builders that the host registers).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;
        static string active = "";

        /// <summary>Called after a scene is built and its objects have had Awake and OnEnable.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host side: the code that builds the named scene's objects.</summary>
        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Loads at the start of the next EngineHost.Step, as Unity does at the next frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => new Scene(active);

        internal static void ResetState()
        {
            pending = null;
            active = "";
        }

        internal static void FinishLoad()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            EngineHost.DestroyScene();
            active = name;
            EngineHost.building = true;
            builders[name]();
            EngineHost.building = false;
            EngineHost.AwakePending();
            sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);
        }
    }
}
