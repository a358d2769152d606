/*
 * Stand-in for the Unity engine: immediate-mode GUI (nothing is drawn; no button is ever pressed).
 */
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return false; }
    }

    /// <summary>The clipboard is kept in memory.</summary>
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
