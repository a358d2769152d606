/*
 * Copies text (the player's invite code) to the system clipboard.
 */
using UnityEngine;

public static class ClipBoardManager
{
    /// <summary>
    /// GUIUtility.systemCopyBuffer needs no set-up.
    /// </summary>
    public static void initClipboardManager()
    {
    }

    public static void CopyToClipBoard(string _text)
    {
        GUIUtility.systemCopyBuffer = _text;
    }
}
