/*
 * Keeps a clock synced to the server. SetTime stores a server Unix time together with the device's
 * Unix time at that moment, and each read adds the device seconds that have passed since then. The
 * time comes from RegetServerTime or is pushed in by UserId.DownLoadUserData, and all the date
 * properties derive from GetDateTime.
 */
using System;
using UnityEngine;

public class ServerTime {
    /// <summary>
    /// Zero means no sync yet; IsSynced tests exactly this.
    /// </summary>
    static private int serverTime = 0;
    static private int timeCheckUnixTime = 0;//デバイスの時間でも保持しておかないと時間をずらされてしまう

    //取得
    static public void RegetServerTime(Action successAction, Action errorAction){
        API.APIRequest("serverTime", string.Empty, (object o) => {

            try {
                // A non-numeric reply lands in the catch, so errorAction runs and successAction is
                // skipped.
                SetTime( int.Parse((string)o) );
            } catch (Exception e) {
                errorAction();
                return;
            }

            successAction();
        }, () => {
            errorAction();
        });
    }

    static public bool IsSynced {
        get{
            return serverTime != 0;
        }
    }

    //サーバータイムをセット
    static public void SetTime(int unixTime){
        serverTime = unixTime;
        timeCheckUnixTime = GetDeviceUnixTime();
        L3_Debug.Log("ServerTime.SetTime() 同期成功\nゲーム時間 " + Year + "年" + Month + "月" + Day + "日 " + Hour + "時" + Minute + "分" + Second + "秒");

    }

    //サーバー時間 + デバイスから何秒たったか  を返す
    static public int GetUnixTime(){
        // Example: the server sent 1000 when the device read 5000, so at device time 5030 this
        // returns 1030. Before any sync both fields are 0 and it returns the device's own Unix
        // time.
        return serverTime +( GetDeviceUnixTime() - timeCheckUnixTime);
    }
    static public DateTime GetDateTime(){
        // The epoch is shifted by nine hours, so the fields read as UTC+9 wall-clock time even
        // though Kind is Utc. Unix time 0 gives 09:00 on the epoch day.
        DateTime workDateTime = new DateTime(1970, 1, 1, 9, 0, 0, DateTimeKind.Utc);
        return workDateTime.AddSeconds( GetUnixTime() );
    }

    static public double GetMicroUnixTime(){
        // Only the fraction comes from the device clock's milliseconds: 250 ms adds 0.25.
        return GetUnixTime() + DateTime.UtcNow.Millisecond / 1000.0;
    }

    //デバイスの時刻をユニックス時間で取得する
    static private int GetDeviceUnixTime(){
        DateTime workDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return (int)( DateTime.UtcNow - workDate ).TotalSeconds;
    }

    //年、時間などを返すようにしておく
    static public int Ymd {
        get{
            // Formats the UTC+9 reading as an eight-digit year-month-day number.
            return int.Parse( GetDateTime().ToString("yyyyMMdd") );
        }
    }
    static public int Year {
        get{
            return GetDateTime().Year;
        }
    }
    static public int Month {
        get{
            return GetDateTime().Month;
        }
    }
    static public int Day {
        get{
            return GetDateTime().Day;
        }
    }
    static public int Hour {
        get{
            return GetDateTime().Hour;
        }
    }
    static public int Minute {
        get{
            return GetDateTime().Minute;
        }
    }
    static public int Second {
        get{
            return GetDateTime().Second;
        }
    }
}
