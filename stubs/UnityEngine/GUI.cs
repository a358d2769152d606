/*
 * Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; the engine runs OnGUI once a
 * frame and keeps the texts of that pass, and a button of the last pass can be pressed (the host's
 * click): GUI.Button with that text returns true in the next pass.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> pass = new List<string>();
        static string pressed;

        /// <summary>The labels and buttons ("[text]") of the last OnGUI pass.</summary>
        public static string[] Drawn { get; private set; } = new string[0];

        public static void Label(Rect position, string text) { pass.Add(text); }
        public static bool Button(Rect position, string text)
        {
            pass.Add("[" + text + "]");
            if (text != pressed) return false;
            pressed = null;
            return true;
        }

        /// <summary>Presses the button of that text drawn in the last pass (false: none was).</summary>
        public static bool Press(string text)
        {
            if (System.Array.IndexOf(Drawn, "[" + text + "]") < 0) return false;
            pressed = text;
            return true;
        }

        internal static void EndPass() { Drawn = pass.ToArray(); pass.Clear(); pressed = null; }
    }

    /// <summary>The clipboard is kept in memory.</summary>
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
