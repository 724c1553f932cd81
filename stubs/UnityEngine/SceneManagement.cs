// Stand-in for Unity's scene loading (UnityEngine.SceneManagement.SceneManager, UnityEngine.
// AsyncOperation). A scene is one new object carrying the start script the host registered for
// its name (EngineHost.RegisterScene). Progress stays at exactly 0.9 until activation is allowed;
// activation happens at the end of the frame, replacing the current scene's objects.
namespace UnityEngine
{
    public sealed class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        internal bool m_Done;
        private bool m_AllowSceneActivation = true;

        internal AsyncOperation()
        {
        }

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            get { return m_Done ? 1f : 0.9f; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadScene(sceneName);
        }
    }
}
