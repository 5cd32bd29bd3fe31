// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): loads run the scene builds registered with Engine.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        /// <summary>Deferred to the start of the next Engine.Step, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.QueueLoad(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.QueueLoad(sceneName, mode);
        }
    }
}
