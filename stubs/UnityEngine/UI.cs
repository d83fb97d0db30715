// Stand-in for the Unity engine (not Unity's code): UI, pointer events, scenes, ads and the store.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }

    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys all but DontDestroyOnLoad objects and builds the scene through the host's builder.
        public static void LoadScene(string sceneName) { Host.BuildScene(sceneName); }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    // No video exists: an ad is always ready and reports the result that the host set.
    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return true; }
        public static void Show(string placementId, ShowOptions options) { options.resultCallback(Host.adResult); }
    }
}

// The store is not part of this code; the namespace is here for the scripts' using line.
namespace UnityEngine.Purchasing
{
}
