// Stand-in for the Unity engine's scene manager and its UI packages (uGUI, TextMeshPro), with
// only the members that the scripts in src/, the example and the tests call. Nothing is drawn.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene activeScene;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>
        /// Ends the objects of the scene before and makes the scene with that build index the
        /// active one; its objects are the host's to build.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Debug.Log("Loading scene " + sceneBuildIndex);
            foreach (GameObject gameObject in GameObject.live.ToArray())
            {
                Object.Destroy(gameObject);
            }
            activeScene = new Scene { buildIndex = sceneBuildIndex };
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The scripts import this namespace; nothing in it is called.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
