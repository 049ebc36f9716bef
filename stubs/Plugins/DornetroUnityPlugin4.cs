// Stand-in for the native plug-in DornetroUnityPlugin4 (screen base size, local notifications).
using System;

public static class DornetroUnityPlugin4 {
    public static int BASE_WIDTH;
    public static int BASE_HEIGHT;

    public static void Initialize() {
    }

    // unixTime(秒)に通知を出す予定を表示する
    public static void SetLocalNotification(long unixTime, int primaryKey, string text) {
        string at = DateTimeOffset.FromUnixTimeSeconds(unixTime).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss");
        Console.WriteLine("[Notification] " + at + " UTC #" + primaryKey + " " + text);
    }
}
