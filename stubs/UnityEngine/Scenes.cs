// Stand-in for the engine's scene loading (UnityEngine.SceneManagement): scenes are the ones the host
// registers in build order; a load ends at the end of a frame once its activation is allowed.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int sceneIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Player.scenes[Player.sceneIndex].name };

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Player.loading = new AsyncOperation { sceneIndex = sceneBuildIndex };

        public static AsyncOperation LoadSceneAsync(string sceneName) =>
            LoadSceneAsync(Player.scenes.FindIndex(s => s.name == sceneName));
    }
}
