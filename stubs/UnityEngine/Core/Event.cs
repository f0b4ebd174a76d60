// Engine stand-in: UnityEngine.Event and EventType, the immediate-mode GUI's events. The player loop sends OnGUI once a frame
// for Layout, once for each key the host pressed (KeyDown) or let go (KeyUp) this frame, and once for Repaint.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Event
    {
        /// <summary>The event OnGUI is handling now (null outside OnGUI).</summary>
        public static Event current { get; internal set; }

        public EventType type { get; set; }

        public EventType rawType { get { return type; } }

        public KeyCode keyCode { get; set; }

        internal static IEnumerable<Event> ThisFrame()
        {
            yield return new Event { type = EventType.Layout };
            foreach (KeyCode key in Input.KeysDownThisFrame()) yield return new Event { type = EventType.KeyDown, keyCode = key };
            foreach (KeyCode key in Input.KeysUpThisFrame()) yield return new Event { type = EventType.KeyUp, keyCode = key };
            yield return new Event { type = EventType.Repaint };
        }
    }

    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
        DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12
    }
}
