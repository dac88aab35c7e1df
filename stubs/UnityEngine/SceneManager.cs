// Stand-in for UnityEngine.SceneManagement (the engine is absent here): a load replaces the scene
// at the end of the frame; sceneLoaded is where the driver creates the loaded scene's objects.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName, null); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(Engine.sceneNames[sceneBuildIndex]); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }

        internal static void SetActive(string name, int buildIndex)
        {
            active = new Scene { name = name, buildIndex = buildIndex };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset() { active = new Scene { name = "", buildIndex = -1 }; sceneLoaded = null; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
