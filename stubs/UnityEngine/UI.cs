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
    /// <summary>Slection.cs names this namespace and calls nothing in it; a type keeps the namespace.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The UI buttons on screen now: active, with their rects (top-left origin).</summary>
        public static List<GuiDraw> Visible()
        {
            var list = new List<GuiDraw>();
            foreach (GameObject g in Host.Objects)
            {
                Button b = g.GetComponent<Button>();
                RectTransform r = g.transform as RectTransform;
                if (b == null || r == null || !b.enabled || !g.activeInHierarchy) continue;
                Rect s = r.ScreenRect;
                if (s.xMax < 0 || s.x > Screen.width || s.yMax < 0 || s.y > Screen.height) continue;
                list.Add(new GuiDraw { Kind = "ui-button", Name = g.name, Rect = new Rect(s.x, Screen.height - s.yMax, s.width, s.height) });
            }
            return list;
        }

        private static Button pressed;
        private static Vector2 pressedAt;

        /// <summary>The topmost (last made) active button whose rect holds the point.</summary>
        private static Button At(Vector2 point)
        {
            for (int i = Host.Objects.Count - 1; i >= 0; i--)
            {
                GameObject g = Host.Objects[i];
                Button b = g.GetComponent<Button>();
                RectTransform r = g.transform as RectTransform;
                if (b != null && r != null && b.enabled && g.activeInHierarchy && r.ScreenRect.Contains(point)) return b;
            }
            return null;
        }

        /// <summary>
        /// A click, as the event system makes one: the touch began and ended on the same button
        /// and moved less than the drag threshold (10 pixels) in between.
        /// </summary>
        internal static void DispatchTaps()
        {
            Touch? t = Input.Current;
            if (!t.HasValue) return;
            Vector2 p = t.Value.position;
            if (t.Value.phase == TouchPhase.Began)
            {
                pressed = At(p);
                pressedAt = p;
            }
            else if (t.Value.phase == TouchPhase.Ended)
            {
                Button b = pressed;
                pressed = null;
                Vector2 moved = p - pressedAt;
                if (b != null && b == At(p) && moved.x * moved.x + moved.y * moved.y < 100) b.onClick.Invoke();
            }
        }
    }
}
