// Stand-in for the Unity engine's UI, events and scene loading, not the engine itself: only the
// members that the game's scripts, the start in example/ and the tests call.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Button : Component { }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call) => _calls += call;
        public void Invoke() => _calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    // Scenes hold no content here: loading one destroys the objects not kept by DontDestroyOnLoad,
    // makes it the active scene and leaves the host to build its objects in sceneLoaded.
    public static class SceneManager
    {
        // Set by the host: the scenes' names by build index, and who builds a loaded scene.
        public static string[] BuildScenes = new string[0];
        public static Action<Scene> sceneLoaded;

        private static Scene _active;

        public static Scene GetActiveScene() => _active;
        public static void SetActiveScene(Scene scene) => _active = scene;

        public static Scene GetSceneByBuildIndex(int buildIndex) =>
            new Scene { name = BuildScenes[buildIndex], buildIndex = buildIndex };

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(BuildScenes, sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            GameObject.all.Where(g => !g.IsKept()).ToList().ForEach(g => g.Destroy(true));
            _active = GetSceneByBuildIndex(sceneBuildIndex);
            sceneLoaded?.Invoke(_active);
        }
    }
}
