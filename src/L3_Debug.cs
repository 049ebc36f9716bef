using UnityEngine;
using System.Collections;//コルーチンに必要
using System.Collections.Generic;//辞書データに必要

/// <summary>
/// Keeps the newest 15 messages. Console output and the window are both skipped when isEnableDebug
/// is false.
/// </summary>
public class L3_Debug
{
    public static bool forceEnableAllPlatForm = false;//実機ビルドでも強制的に実行できるようにするためのフラグ
    public static bool forceDisableDebug = false;//DebugでもManifest無視で強制的にDebugFlagOFFにするためのフラグ

    private static string[] logStrings = new string[15];


    private static bool isInitialized = false;
    private static GameObject debugLogWindow;
    private static TextMesh debugLogtext;

    public static void Initialize(GameObject setDebugLogWindow, TextMesh setDebugLogtext)
    {
        if (isInitialized) return;
        debugLogWindow = setDebugLogWindow;
        debugLogtext = setDebugLogtext;
        isInitialized = true;
    }


    /// <summary>
    /// Order matters: forceEnableAllPlatForm wins, then non-debug builds are off, then
    /// forceDisableDebug applies. Values assigned through the setter are ignored.
    /// </summary>
    public static bool isEnableDebug
    {
        set { }
        get
        {
            if (forceEnableAllPlatForm == true) return true;
            if (!Debug.isDebugBuild) return false;
            if (forceDisableDebug == true) return false;
            return true;
        }
    }


    /// 開発用の機能です。
    public static void Log(System.Object message)
    {

        if (!isEnableDebug)
        {
            return;
        }
        Debug.Log(message);
        // The message must not be null; ToString is called on it.
        SetLogWindowText(message.ToString());
    }

    /// 開発用の機能です。
    public static void LogWarning(System.Object message)
    {
        if (!isEnableDebug)
        {
            return;
        }
        Debug.LogWarning(message);
        // Colour tag around the text, then a reset to white so the following lines are unaffected.
        SetLogWindowText("[ffff00]" + message.ToString() + "[ffffff]");
    }



    public static void LogError(System.Object message)
    {
        if (!isEnableDebug)
        {
            return;
        }
        Debug.LogError(message);
        SetLogWindowText("[ff6666]" + message.ToString() + "[ffffff]");

    }



    public static void ToggleDebugLogWindow()
    {
        // Requires Initialize first; otherwise the window field is null.
        debugLogWindow.SetActive(!debugLogWindow.activeSelf);
        ViewLogText();
    }

    static void SetLogWindowText(string newText)
    {


        // Shifts every entry one slot toward index 0, dropping the oldest; the newest always sits
        // in the last slot. Slots stay null until 15 messages arrive.
        for (int i = 0; i < logStrings.Length - 1; i++)
        {
            logStrings[i] = logStrings[i + 1];
        }
        logStrings[logStrings.Length - 1] = newText;


        ViewLogText();
    }

    static void ViewLogText()
    {
        // Messages logged while hidden or before Initialize are still buffered and appear once the
        // window is opened.
        if (debugLogWindow == null) return;
        if (!debugLogWindow.activeSelf) return;

        debugLogtext.text = "※この機能は文章の折り返しがTODOです\n\n";

        for (int i = 0; i < logStrings.Length; i++)
        {
            if (logStrings[i] == null) continue;
            debugLogtext.text += logStrings[i] + "\n\n";

        }
    }
}
