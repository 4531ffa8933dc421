// Stand-in for the Unity engine: SceneManager requests take effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.s_requestedScene = sceneName;
        public static void LoadScene(int sceneBuildIndex) => EngineHost.s_requestedScene = EngineHost.s_buildScenes[sceneBuildIndex];
        public static Scene GetActiveScene() =>
            new Scene { name = EngineHost.s_activeScene, buildIndex = EngineHost.s_buildScenes.IndexOf(EngineHost.s_activeScene) };
    }
}
