/*
 * Creates a persistent NotificationController object and, except in iOS debug runs, the NCMB
 * settings prefab and an NCMBManager. It schedules local notifications through
 * DornetroUnityPlugin4 at an absolute Unix time computed from a delay.
 */
using System;
using UnityEngine;

public class NotificationController : MonoBehaviour {
    static public void Initialize(){
        GameObject notificationController = new GameObject("NotificationController");
        notificationController.AddComponent<NotificationController>();
        DontDestroyOnLoad(notificationController);

        //ローカル通知初期化 iOSだったら不要
        if( L3.platformMode != L3.PlatformMode.iOS || !L3_Debug.isEnableDebug ){
            GameObject ncmbSettingsPrefab = Instantiate(Resources.Load("NCMBSettingsPrefab", typeof(GameObject))) as GameObject;
            DontDestroyOnLoad(ncmbSettingsPrefab);

            GameObject ncmbManager = new GameObject("NCMBManager");
            DontDestroyOnLoad(ncmbManager);
            ncmbManager.AddComponent<NCMB.NCMBManager>();
        }
    }

    // ローカル通知をセットする
    static public void SetLocalNotificationByAfterTime(int setAfterTimeSecond, int primary_key, string setString){
        DateTime workDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Converts the delay to an absolute Unix time in seconds: 60 gives the current UTC Unix
        // time plus 60, truncated to long.
        TimeSpan timeSpan = DateTime.UtcNow.AddSeconds(setAfterTimeSecond) - workDate;

        DornetroUnityPlugin4.SetLocalNotification((long)( timeSpan.TotalSeconds), primary_key, setString );

        L3_Debug.Log("ローカル通知をセット " + setAfterTimeSecond + "秒後 "+ timeSpan.TotalSeconds + " " + setString );
    }

    public void OnApplicationPause(bool isPause) {
        if(isPause){
        }
    }
}
