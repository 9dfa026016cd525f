// Stand-in for Unity's UI and scene loading, beside the engine stand-in in UnityEngine.cs.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// A load takes effect at the end of the frame, through Engine.
    /// </summary>
    public static class SceneManager
    {
        internal static string pending, active;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
