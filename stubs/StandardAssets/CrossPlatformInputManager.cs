// Stand-in for Unity Standard Assets' UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager
// (virtual axes and buttons fed by on-screen controls). Here the host plays the input device: SetAxis,
// SetButtonDown and SetButtonUp set the values the scripts read. A pressed button is held until
// SetButtonUp; GetButtonDown is true only during the first frame that runs after the press (the frame
// whose Time.frameCount is the count at the press + 1). Cleared by Host.Reset.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();

        static CrossPlatformInputManager()
        {
            Host.OnReset(() => { axes.Clear(); held.Clear(); downFrame.Clear(); });
        }

        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static bool GetButton(string name)
        {
            return held.Contains(name);
        }

        public static bool GetButtonDown(string name)
        {
            int frame;
            return downFrame.TryGetValue(name, out frame) && Time.frameCount == frame;
        }

        // Host-facing: what an input device would set.
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetButtonDown(string name)
        {
            held.Add(name);
            downFrame[name] = Time.frameCount + 1;
        }

        public static void SetButtonUp(string name)
        {
            held.Remove(name);
        }
    }
}
