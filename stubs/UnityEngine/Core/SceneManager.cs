// Stand-in for UnityEngine.SceneManagement: scenes are the host's named builders (Engine.AddScene), loaded by name or index.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Unlike Unity, where a load completes in a later frame, this stub loads at the end of the
        /// current frame, or at once when called outside a frame.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            if (index >= 0) return Engine.RequestLoad(index);
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build list");
            return null;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);

        public static Scene GetActiveScene() => Engine.activeScene;
    }
}
