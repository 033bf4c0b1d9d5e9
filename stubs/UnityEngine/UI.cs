/*
 * Engine stand-in (not Unity): the UI button and its event. A tap that ends inside an active
 * button's rect invokes its onClick, as the event system would.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The UI buttons drawn now: active, with their screen rects (top-left origin).</summary>
        public static List<GuiDraw> Visible()
        {
            var list = new List<GuiDraw>();
            foreach (GameObject g in Host.Objects)
            {
                Button b = g.GetComponent<Button>();
                RectTransform r = g.transform as RectTransform;
                if (b == null || r == null || !b.enabled || !g.activeInHierarchy) continue;
                Rect s = r.ScreenRect;
                list.Add(new GuiDraw { Kind = "ui-button", Name = g.name, Rect = new Rect(s.x, Screen.height - s.yMax, s.width, s.height) });
            }
            return list;
        }

        internal static void DispatchTaps()
        {
            Touch? t = Input.Current;
            if (!t.HasValue || t.Value.phase != TouchPhase.Ended) return;
            foreach (GameObject g in Host.Objects.ToArray())
            {
                Button b = g.GetComponent<Button>();
                RectTransform r = g.transform as RectTransform;
                if (b != null && r != null && b.enabled && g.activeInHierarchy && r.ScreenRect.Contains(t.Value.position))
                {
                    b.onClick.Invoke();
                    return;
                }
            }
        }
    }
}
