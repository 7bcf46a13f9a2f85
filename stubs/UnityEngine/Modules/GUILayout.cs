// Stand-in for Unity's immediate-mode UnityEngine.GUILayout and GUILayoutOption (the engine can't be
// had here): nothing is drawn or laid out; Label records its text in `labels`, the labels drawn this
// frame (cleared when each frame starts, before OnGUI, and on Host.Reset).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        // Host-facing: labels drawn during this frame's OnGUI.
        public static List<string> labels = new List<string>();

        // Runs before the first use of GUILayout (its first Label, at the latest).
        static GUILayout()
        {
            Host.FrameStarted += () => labels.Clear();
            Host.OnReset(() => labels.Clear());
        }

        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            labels.Add(text);
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
