// Stand-in for the standard assets' cross-platform input manager: virtual buttons and axes set by on-screen controls.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        // A change is seen in the frame that begins after it (Time.frameCount == recorded frame + 1),
        // so presses made by UI events during a frame or by the host between frames reach every Update once.
        class Control
        {
            public float value;
            public int downFrame = -2, upFrame = -2;
        }

        static readonly Dictionary<string, Control> s_buttons = new Dictionary<string, Control>();
        static readonly Dictionary<string, Control> s_axes = new Dictionary<string, Control>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Host call: forgets every virtual button and axis and resets mousePosition.</summary>
        public static void Clear()
        {
            s_buttons.Clear();
            s_axes.Clear();
            mousePosition = Vector3.zero;
        }

        static Control Get(Dictionary<string, Control> controls, string name)
        {
            if (!controls.TryGetValue(name, out Control c)) controls[name] = c = new Control();
            return c;
        }

        static void Set(Control c, float value)
        {
            if (c.value == 0 && value != 0) c.downFrame = Time.frameCount;
            if (c.value != 0 && value == 0) c.upFrame = Time.frameCount;
            c.value = value;
        }

        static bool Now(int frame) { return frame + 1 == Time.frameCount; }

        public static void SetButtonDown(string name) { Set(Get(s_buttons, name), 1); }
        public static void SetButtonUp(string name) { Set(Get(s_buttons, name), 0); }
        public static void SetAxis(string name, float value) { Set(Get(s_axes, name), value); }
        public static void UnRegisterVirtualButton(string name) { s_buttons.Remove(name); }

        public static bool GetButton(string name) { return Get(s_buttons, name).value != 0; }
        public static bool GetButtonDown(string name) { return Now(Get(s_buttons, name).downFrame); }
        public static bool GetButtonUp(string name) { return Now(Get(s_buttons, name).upFrame); }
        public static float GetAxis(string name) { return Get(s_axes, name).value; }
        public static bool GetAxisDown(string name) { return Now(Get(s_axes, name).downFrame); }
        public static bool GetAxisUp(string name) { return Now(Get(s_axes, name).upFrame); }
    }
}
