// Stand-in for Unity's SceneManager; not Unity. A scene is one the host registered in Host.scenes
// under its build index; it replaces every object not kept by DontDestroyOnLoad at the frame's end.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.Load(sceneBuildIndex, null);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Host.Load(sceneBuildIndex, op);
            return op;
        }
    }
}
