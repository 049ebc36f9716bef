/*
 * Sends encrypted requests to the game server and passes the decoded JSON value back through
 * callbacks. APIRequest takes the mode's key set from keySetting. It encrypts the mode name with
 * modeDecodeKey and the wrapped payload with key1 and key2, then sends both through L3_WWW. The
 * reply is decoded with key4 and key3, parsed, and checked for APIReturn, maintenance and the
 * required app version before successAction gets its value field. The last request of a mode
 * outside disableLoadingPopupKey is kept in static fields so that RetryAPIRequest can send it
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

//-----------------------
//
// API処理
//
//-----------------------
public class API
{
	// アクセス先URL
	public static string serverURL;
	
	// モード名の暗号化キー
	private static string modeDecodeKey = "MODE_KEY";

	// ローディングポップアップを消去するリスト
	private static string[] disableLoadingPopupKey = {"ping", "errorLog", "saveTotalPlayTime"};
	
	// リトライを行うリスト
	private static string[] autoRetryKey = {"serverTime", "getUserData", "getStory", "getDiaCount", "errorLog"};
	
	// 暗号化のキー
	protected static Dictionary <string, Dictionary <string, string>> keySetting = new Dictionary <string, Dictionary<string,string>>
	{
		{
			"ping",
			new Dictionary <string, string>
			{
				{"key1", "PING_KEY_1"}, {"key2", "PING_KEY_2"}, {"key3", "PING_KEY_3"}, {"key4", "PING_KEY_4"},
			}
		},
		{
			"serverTime",
			new Dictionary <string, string>
			{
				{"key1", "SERVERTIME_KEY_1"}, {"key2", "SERVERTIME_KEY_2"}, {"key3", "SERVERTIME_KEY_3"}, {"key4", "SERVERTIME_KEY_4"},
			}
		},
		{
			"getUserData",
			new Dictionary <string, string>
			{
				{"key1", "GETUSERDATA_KEY_1"}, {"key2", "GETUSERDATA_KEY_2"}, {"key3", "GETUSERDATA_KEY_3"}, {"key4", "GETUSERDATA_KEY_4"},
			}
		},
		{
			"getDiaCount",
			new Dictionary <string, string>
			{
				{"key1", "GETDIACOUNT_KEY_1"}, {"key2", "GETDIACOUNT_KEY_2"}, {"key3", "GETDIACOUNT_KEY_3"}, {"key4", "GETDIACOUNT_KEY_4"},
			}
		},
		{
			"payAndroid",
			new Dictionary <string, string>
			{
				{"key1", "PAYANDROID_KEY_1"}, {"key2", "PAYANDROID_KEY_2"}, {"key3", "PAYANDROID_KEY_3"}, {"key4", "PAYANDROID_KEY_4"},
			}
		},
		{
			"payIOS",
			new Dictionary <string, string>
			{
				{"key1", "PAYIOS_KEY_1"}, {"key2", "PAYIOS_KEY_2"}, {"key3", "PAYIOS_KEY_3"}, {"key4", "PAYIOS_KEY_4"},
			}
		},
		{
			"errorLog",
			new Dictionary <string, string>
			{
				{"key1", "ERRORLOG_KEY_1"}, {"key2", "ERRORLOG_KEY_2"}, {"key3", "ERRORLOG_KEY_3"}, {"key4", "ERRORLOG_KEY_4"},
			}
		},
	};
	
	// 暗号化した文字列の先頭に付けるランダム文字
	protected static string randomString = "0123456789qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM";
	
	// リトライ用APIモード
	private static string apiMode_forRetry;
	// リトライ用送信バリュー
	private static string sendValue_forRetry;
	// リトライ用成功アクション
	private static System.Action <object> successAction_forRetry;
	// リトライ用エラーアクション
	private static System.Action errorAction_forRetry;
	
	
	//--------------
	//
	// 関数
	//
	//-------------- 
	
	// API通信
	public static void APIRequest (string apiMode, string sendValue, System.Action < object > successAction, System.Action errorAction)
	{
		// ローディングポップアップを消去しないリストになければリトライ用の変数を保存
		if (System.Array.IndexOf (disableLoadingPopupKey, apiMode) == -1)
		{
			// Only one request is remembered. Each new call for a mode outside
			// disableLoadingPopupKey overwrites it, and modes in that list, such as ping, never
			// replace it.
			apiMode_forRetry = apiMode;
			sendValue_forRetry = sendValue;
			successAction_forRetry = successAction;
			errorAction_forRetry = errorAction;
		}
		
		// Shared failure path for unknown modes, unreadable or unsuccessful replies, and transport
		// errors from L3_WWW; the caller's errorAction always runs last.
		System.Action finallyErrorAction = () =>
		{
			// ローディングポップアップを消去しないリストになければサーバーエラーを表示
			if (System.Array.IndexOf (disableLoadingPopupKey, apiMode) == -1)
			{
				Layout_Loading.Hide ();
				Popup_ServerError.View ();
			}
			
			L3_Debug.Log ("APIエラー");
			errorAction ();
		};
		
		// 対象モードが存在しない場合はエラーを吐いて終了する
		if (keySetting.ContainsKey (apiMode) == false)
		{
			// GetAPIEncodeString indexes keySetting directly, so an unknown mode is stopped here
			// and nothing is sent.
			finallyErrorAction ();
			return;
		}
		
		// 送信する内容を作成する
		string sendValueJson = "{\"APIConnection\":\"Success\",\"value\":\"" + sendValue + "\"}";
		
		// 送信するURLを作成する
		string url = serverURL + "api.html";
		url += "?a=" + GetEncodedString (apiMode, modeDecodeKey);
		// The payload sits inside a JSON string, so sendValue must already have its quotes
		// escaped, as DummyData does. For example, sendValue abc gives
		// {"APIConnection":"Success","value":"abc"} before encryption.
		url += "&b=" + GetAPIEncodeString (apiMode, sendValueJson);
		
		// ローディングポップアップを消去しないリストになければローディングを表示
		if (System.Array.IndexOf (disableLoadingPopupKey, apiMode) == -1)
		{
			Layout_Loading.View ();
		}
		
		// Modes in autoRetryKey get two retries from L3_WWW, 5 apart; every other mode is sent
		// once.
		int retryCount = 0;
		// リトライ用のリストに対象モードが入っていたら2を登録（リトライさせる）
		if (System.Array.IndexOf (autoRetryKey, apiMode) != -1)
		{
			retryCount = 2;
		}
		
		L3_WWW.GetServerResponceAsync (
		url, // リクエストURL
		retryCount, // リトライ回数
		5, // リトライ間隔
		(s) => // 成功時
		{
			// ValueにjsonDataが入っているDictionaryが送られてくる
			Dictionary <string, object> jsonObj = JsonToDictionary (GetAPIDecodeString (apiMode, s));
			
			// サーバー通信に失敗したら、以降の処理は行わない
			if (jsonObj == null)
			{
				finallyErrorAction ();
				return;
			}
			
			// 成功していれば処理を続ける
			if (IsAPIRequestSuccess (jsonObj) == false)
			{
				finallyErrorAction ();
				return;
			}

			// ローディングポップアップを消去しないリストになければローディング非表示
			if (System.Array.IndexOf (disableLoadingPopupKey, apiMode) == -1)
			{
				// Loading is hidden before the maintenance and update checks. Neither of those
				// paths calls successAction or errorAction.
				Layout_Loading.Hide ();
			}
			
			// メンテナンス状態なら処理を行わない
			if ((string) jsonObj ["maintenanceFlag"] == "1")
			{
				Popup_Maintenance.View ((string) jsonObj ["maintenanceBody"]);
				return;
			}
			else
			{
				Popup_Maintenance.Hide ();
			}
			
			float needVersion = 0;
			
			// IOSなら
			if (L3.platformMode == L3.PlatformMode.iOS)
			{
				needVersion = float.Parse ((string) jsonObj ["needUpdateVersionIOS"]);
			}
			// Androidなら
			else
			{
				needVersion = float.Parse ((string) jsonObj ["needUpdateVersionAndroid"]);
			}
			
			float version = float.Parse (Application.version);
			
			// Versions are compared as floats. With a required 1.2 and Application.version 1.2,
			// 1.2 >= 1.2 holds and the update popup blocks the result; with app version 1.3 the
			// request passes.
			if (needVersion >= version)
			{
				Popup_NeedUpdate.View ();
				return;
			}
			
			// Reached only when every check passed, so a success also clears a server error popup
			// left by an earlier failure.
			Popup_ServerError.Hide ();
			
			successAction (jsonObj ["value"]);
		}, finallyErrorAction);
	}
	
	// APIリクエスト最終リトライ
	public static void RetryAPIRequest ()
	{
		Debug.Log ("リトライ apiMode:" + apiMode_forRetry + " sendValue:" + sendValue_forRetry);
		APIRequest (apiMode_forRetry, sendValue_forRetry, successAction_forRetry, errorAction_forRetry);
	}
	
	
	// 暗号化する
	protected static string GetEncodedString (string targetString, string key)
	{
		string result = string.Empty;
		try
		{
			result = L3_Blowfish.GetDornetroBlowfishEncodedText (targetString, key);
		}
		catch (System.Exception)
		{
			result = string.Empty;
		}
		
		return result;
	}
	
	// 復号化する
	protected static string GetDecodedString (string targetString, string key)
	{
		string result = string.Empty;
		try
		{
			result = L3_Blowfish.GetDornetroBlowfishDecodedText (targetString, key);
		}
		catch (System.Exception)
		{
			result = string.Empty;
		}
		
		return result;
	}
	
	// サーバー用に暗号化を行う
	protected static string GetAPIEncodeString (string apiMode, string targetString)
	{
		string result;
		
		result = GetEncodedString (targetString, keySetting [apiMode] ["key1"]);
		result = GetEncodedString (result, keySetting [apiMode] ["key2"]);
		
		// Random.Range with int bounds excludes the maximum, so each call picks one of the 62
		// characters. A 10-character ciphertext becomes 12 characters.
		result = randomString.Substring (Random.Range (0, randomString.Length), 1) + result;
		result = randomString.Substring (Random.Range (0, randomString.Length), 1) + result;
		
		return result;
	}
	
	// サーバー用に復号化を行う
	protected static string GetAPIDecodeString (string apiMode, string targetString)
	{
		string result;
		
		// The reply must start with two extra characters, which are dropped. The layers are then
		// removed with key4 first and key3 second.
		result = targetString.Substring (2);
		result = GetDecodedString (result, keySetting [apiMode] ["key4"]);
		result = GetDecodedString (result, keySetting [apiMode] ["key3"]);
		
		return result;
	}
	
	// json文字列をDictionary型に変換する
	protected static Dictionary<string, object> JsonToDictionary (string json)
	{
		Dictionary<string, object> result;
		
		try
		{
			// A JSON array or bare value becomes null through the as cast, just as a parse
			// exception does.
			result = Json.Deserialize (json) as Dictionary<string, object>;
		}
		catch (System.Exception)
		{
			return null;
		}
		
		return result;
	}
	
	protected static List<object> JsonToList (string json)
	{
		List<object> result;
		
		try
		{
			result = Json.Deserialize (json) as List<object>;
		}
		catch (System.Exception)
		{
			return null;
		}
		
		return result;
	}
	
	// API通信の結果が成功したか？
	protected static bool IsAPIRequestSuccess (Dictionary <string, object> jsonObj)
	{
		return ((string) jsonObj ["APIReturn"] == "Success");
	}
}
