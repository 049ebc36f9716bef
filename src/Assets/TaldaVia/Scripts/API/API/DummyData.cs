/*
 * Sends randomly generated dummyDataCountUp and dummyDataJson requests through API.APIRequest, but
 * only while a user is logged in. Each call sends one of each, with numbers drawn from full ranges
 * or, half the time, fixed at 1 and 51.
 */
using UnityEngine;
using System.Collections.Generic;

public class DummyData
{
	/// <summary>
	/// Marks a dummy number as having a count-up request in flight; both callbacks reset it to
	/// false.
	/// </summary>
	private static Dictionary<int, bool> connectingCheck = new Dictionary<int, bool>();
	
	public static void SendDummyData ()
	{
		// ログインできていない時はreturnする
		if (UserId.isLogin == false)
		{
			return;
		}
		
		if (Random.Range (0, 2) == 0) // どっちかを確率1/2で行う
		{
			SendDummyDataCountUp ();
			SendDummyDataJson ();
		}
		else
		{
			SendDummyDataCountUp (1);
			SendDummyDataJson (1);
		}
	}
	
	/// <summary>
	/// The default range gives numbers 1 to 50, and a range of 1 gives only 1. The stored count is
	/// written back only after the server accepts dummyData+1.
	/// </summary>
	private static void SendDummyDataCountUp (int numberRange = 50)
	{
		// ランダム整数を用いる
		int dummyNumber = Random.Range (1, 1 + numberRange);
		
		// 通信中なら通信を行わない
		if (connectingCheck.ContainsKey (dummyNumber) && connectingCheck [dummyNumber] == true) return;
		
		// ここまできたら通信中とする
		connectingCheck [dummyNumber] = true;
		
		// ダミーデータを取得する
		int dummyData = L3_PlayerPrefs.GetInt ("dummyData" + dummyNumber, 0);
		
		// ダミーデータを作る
		string dummyDataJson = "{\\\"userId\\\":\\\"" + UserId.id + "\\\",\\\"dummyNumber\\\":\\\"" + dummyNumber + "\\\",\\\"data\\\":\\\"" + (dummyData + 1) + "\\\",\\\"dummyValue1\\\":\\\"7\\\",\\\"dummyValue2\\\":\\\"111\\\",\\\"dummyValue3\\\":\\\"4321\\\",\\\"dummyValue4\\\":\\\"-83\\\"}";
		
		API.APIRequest ("dummyDataCountUp", dummyDataJson, (o) =>
		{
			// 成功したらローカルでもカウントアップする
			L3_PlayerPrefs.SetInt ("dummyData" + dummyNumber, dummyData + 1);
			
			// 通信終了
			connectingCheck [dummyNumber] = false;
		}, () =>
		{
			// 通信終了
			connectingCheck [dummyNumber] = false;
		});
	}
	
	private static void SendDummyDataJson (int numberRange = 50)
	{
		int dummyNumber = Random.Range (51, 51 + numberRange);
		Dictionary<string, string> dummyDataDict = new Dictionary<string, string>();
		// Gives 1 to 9 entries; a repeated key between 100 and 999 overwrites the earlier one, so
		// the map may hold fewer.
		int itemRange = Random.Range (1, 10);
		for (int i = 1; i <= itemRange; i++)
		{
			int key = Random.Range (100, 1000);
			int data = Random.Range (1000000, 1000000000);
			
			dummyDataDict[string.Empty + key] = string.Empty + data;
		}
		string jsonData = MiniJSON.Json.Serialize (dummyDataDict);
		// Each quote becomes backslash, backslash, backslash, quote, so it survives as a string
		// inside this payload and again inside the value string of APIRequest.
		string dummyDataJson = "{\\\"userId\\\":\\\"" + UserId.id + "\\\",\\\"dummyNumber\\\":\\\"" + dummyNumber + "\\\",\\\"jsonData\\\":\\\"" + jsonData.Replace("\"", "\\\\\\\"") + "\\\"}";
		
		API.APIRequest ("dummyDataJson", dummyDataJson, (o) =>
		{
		}, () =>
		{
		});
	}
}
