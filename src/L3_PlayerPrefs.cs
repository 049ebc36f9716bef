/*
 * Wraps Unity's PlayerPrefs so that every key read or written here carries a generation number as
 * a prefix. Initialize must load that number before use. DeleteAll only moves on to the next
 * generation, so older keys are no longer reached, while keys stored outside this class are
 * untouched.
 */
using UnityEngine;

// ゲームの進行を保存する（UnityのPlayerPrefsの上に作る）
// キーに世代番号を付け、DeleteAllでは世代を進めてゲームの進行だけを消す（認証IDや課金のリトライ情報は残す）
public class L3_PlayerPrefs
{
    private const string GENERATION_KEY = "L3_PlayerPrefs_Generation";
    private static int generation;

    public static void Initialize()
    {
        generation = PlayerPrefs.GetInt(GENERATION_KEY, 0);
    }

    private static string Key(string key)
    {
        // In generation 2, the key "stage" is stored as "2_stage".
        return generation + "_" + key;
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(Key(key), defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(Key(key), value);
        // Saving on each write keeps the value even if the app ends abruptly.
        PlayerPrefs.Save();
    }

    // ゲームの進行を消す
    public static void DeleteAll()
    {
        generation++;
        PlayerPrefs.SetInt(GENERATION_KEY, generation);
        PlayerPrefs.Save();
    }
}
