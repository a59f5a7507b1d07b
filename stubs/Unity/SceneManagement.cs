// Stand-in for Unity's scene loading: the switch happens at the end of a frame of Engine.Step.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int sceneIndex;
        float _progress;

        public bool allowSceneActivation = true;

        public float progress
        {
            get { return _progress; }
        }

        internal AsyncOperation(int sceneIndex, float progress)
        {
            this.sceneIndex = sceneIndex;
            _progress = progress;
        }

        // Loading rises to 0.9 over frames and waits there until the scene may activate.
        internal bool Advance()
        {
            _progress = Mathf.Min(0.9f, _progress + 0.1f);
            if (!allowSceneActivation || _progress < 0.9f)
                return false;
            _progress = 1;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.loading = new AsyncOperation(sceneBuildIndex, 0.9f);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Engine.SceneIndex(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.loading = new AsyncOperation(sceneBuildIndex, 0);
            return Engine.loading;
        }
    }
}
