/*
 * Manages the player's identity: a device id built from a GUID kept in PlayerPrefs, and the server
 * user id, API call count, stone count and server time loaded by the getUserData request.
 * AfterLogin runs GetAuthId and then DownLoadUserData, since the request needs uniqueId. The user
 * id and call count are held in Estring and Elong rather than in plain fields.
 */
using System;
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class UserId {

    //認証キー重複しちゃうのでUUIDきめうち
    static public string testUUID = string.Empty;

    //private変数
    static private string _uniqueId = string.Empty;
    static private string _userName = string.Empty;
    /// <summary>
    /// An empty value means not logged in; both isLogin and DownLoadUserData test for it.
    /// </summary>
    static private Estring _id = new Estring(string.Empty);

    //APIアクセス数
    static private Elong _apiCallCount = new Elong(0);

    //------- publicプロパティ ------//
    static public string uniqueId {
        get { return _uniqueId; }
    }

    static public string userName {
        get { return _userName; }
    }

    static public string id {
        get { return _id.Value; }
    }
    static public bool isLogin {
        get { return _id.Value != string.Empty; }
    }

    static public long apiCallCount {
        get { return _apiCallCount.Value; }
        private set { _apiCallCount.Value = value; }
    }

    //API ユーザーデータを取得 userId
    static public void DownLoadUserData(string uniqueKey, Action successAction, Action errorAction){
        // Once a user id is held, later calls succeed at once without sending a request.
        if( _id.Value != string.Empty ){
            //取得済み
            successAction();
            return;
        }

        string jsonString = "{\\\"uniqueKey\\\":\\\"" + uniqueKey + "\\\"}";
        API.APIRequest("getUserData", jsonString, (object o) => {
            L3_Debug.Log( o );

            // Any missing key or unparsable number jumps to the catch, which clears the id so
            // isLogin stays false. Values assigned before the failure, such as apiCallCount or
            // stoneCount, are kept.
            try {
                Dictionary<string, object> results = Json.Deserialize( (string)o ) as Dictionary<string, object>;
                _id.Value = (string)results["userId"];
                apiCallCount = int.Parse( (string)results["apiCallCount"] );

                GentlmanStone.stoneCount = int.Parse((string)results["gentlemanStoneCount"]);

                ServerTime.SetTime( int.Parse( (string)results["serverTime"] ) );
            } catch (Exception e) {
                _id.Value = string.Empty;
                errorAction();
                return;
            }
            //ユーザー情報を取れたら課金データのリトライ
            GentlmanStone.RetryConsumeAndPointUp(()=>{});
            successAction();

        }, () => {
            errorAction();
        });
    }

    //認証ID(暗号化IDをローカルに保持)を取得
    static public void GetAuthId(Action successAction, Action errorAction){
        if( _uniqueId != string.Empty ){
            //取得済み
            successAction();
            return;
        }
        // The Android_ prefix is used on every platform.
        _uniqueId = "Android_" + GetUUID();
        L3_Debug.Log("AuthUniqueId Editor " + uniqueId);
        successAction();
    }

    //認証IDを返す
    static private string GetUUID(){
        // A non-empty testUUID replaces the stored id and is never saved.
        if(testUUID != string.Empty) return testUUID;

        string storedUUID = PlayerPrefs.GetString( "AuthUniqueId", string.Empty);

        // Only the first run creates a GUID. It is saved, so the same id is sent on later
        // launches.
        if(storedUUID == string.Empty){
            //端末IDを初回取得時に保持することで、ユーザーID確定
            storedUUID = Guid.NewGuid().ToString();
            PlayerPrefs.SetString( "AuthUniqueId", storedUUID);
        }

        return storedUUID;
    }

    static public void AfterLogin(Action successAction){
        // Both failure handlers are empty, so on any failure successAction is simply never called.
        GetAuthId(()=>{
            DownLoadUserData( uniqueId, ()=>{
                successAction();
            },()=>{});
        },()=>{});
    }
}
