// Stand-in for Unity's input (UnityEngine): mouse and touch state that the host sets between frames,
// and the OnMouse messages sent from it.

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static Vector3 mouse_position;
        static Vector3 last_mouse_position;
        static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static Touch[] current_touches = new Touch[0];
        static GameObject mouse_target;

        public static Vector3 mousePosition { get { return mouse_position; } }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return (mouse_position.x - last_mouse_position.x) * 0.1f;
            if (axisName == "Mouse Y") return (mouse_position.y - last_mouse_position.y) * 0.1f;
            // Other axis names give 0 here, where Unity reads its configured axes, such as
            // Horizontal, and throws for an unknown name.
            return 0f;
        }
        public static int touchCount { get { return current_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])current_touches.Clone(); } }

        #region Host calls
        public static void SetMousePosition(Vector3 position) { mouse_position = position; }
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !held[button]) down[button] = true;
            if (!pressed && held[button]) up[button] = true;
            held[button] = pressed;
        }
        public static void SetTouches(params Vector2[] positions)
        {
            current_touches = new Touch[positions.Length];
            for (int i = 0; i < positions.Length; i++) current_touches[i] = new Touch { position = positions[i] };
        }
        #endregion

        internal static void Reset()
        {
            mouse_position = last_mouse_position = Vector3.zero;
            held = new bool[3];
            current_touches = new Touch[0];
            mouse_target = null;
            EndFrame();
        }

        /// <summary>As Unity: OnMouseDown to the object under the mouse, OnMouseUp (and OnMouseUpAsButton if still over it) to that object.</summary>
        internal static void SendMouseEvents()
        {
            // Only presses and releases of button 0 are handled: unlike Unity, no OnMouseEnter,
            // OnMouseOver, OnMouseExit or OnMouseDrag messages are sent.
            if (!down[0] && !up[0]) return;
            Camera cam = Camera.main;
            GameObject over = cam == null ? null : Physics.MouseTarget(cam.ScreenPointToRay(mouse_position));
            if (down[0] && over != null)
            {
                mouse_target = over;
                Engine.SendQuiet(over, "OnMouseDown");
            }
            if (up[0] && mouse_target != null)
            {
                GameObject target = mouse_target;
                mouse_target = null;
                Engine.SendQuiet(target, "OnMouseUp");
                if (over == target) Engine.SendQuiet(target, "OnMouseUpAsButton");
            }
        }

        internal static void EndFrame()
        {
            last_mouse_position = mouse_position;
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
        }
    }
}
