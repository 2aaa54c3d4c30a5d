// Stand-in for the Unity engine's events, scene management, UI and event system
// (UnityEngine.Events, UnityEngine.SceneManagement, UnityEngine.UI, UnityEngine.EventSystems).
// Written from what src/ calls; not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList()) call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // Loading destroys the old scene's objects at the end of the frame; the new scene is the
    // host's to lay out.
    public static class SceneManager
    {
        internal static int buildIndex, pendingScene = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            pendingScene = sceneBuildIndex;
            foreach (GameObject go in PlayerLoop.gameObjects.Where(g => g.transform.parent == null).ToList()) Object.Destroy(go);
        }

        public static Scene GetActiveScene() { return new Scene { buildIndex = buildIndex }; }
    }
}

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None, Vertical }
        public Mode mode;
    }

    public struct ColorBlock
    {
        public Color highlightedColor, pressedColor;
    }

    public class Selectable : Behaviour
    {
        public Navigation navigation;
        public ColorBlock colors;
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : Behaviour
    {
        public int fontSize;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        // The last one enabled.
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        void OnEnable() { current = this; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }

    public class PointerEventData
    {
        public List<GameObject> hovered = new List<GameObject>();
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
