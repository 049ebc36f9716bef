/*
 * Sets up the app at start: frame timing, a 720 by 1280 base size, platform mode, the asset list,
 * the server URL, a tap effect on each mouse press, ads and notifications. Its last step sets
 * Layout_Title as the first layout. AssetList.Initialize must run before both asset loads that use
 * its names.
 */
using UnityEngine;
using System;

//-----------------------------------------
//
//   アプリ最初に走る初期化処理
//
//-----------------------------------------
public class Initializer : L3_Initializer
{
	// グローバル初期化
	public override void GlobalInitialize ()
	{
		// タイムスケールをデフォルトに
		Time.timeScale = 1.0f;
		// ターゲットフレームレートはカクツキ防止のために60代入
		Application.targetFrameRate = 60;
		
		// Dornetroプラグインの初期化
		DornetroUnityPlugin4.BASE_WIDTH		= 720;
		DornetroUnityPlugin4.BASE_HEIGHT		= 1280;
		DornetroUnityPlugin4.Initialize ();
		
		// プラットフォームを指定
		L3.platformMode = L3.PlatformMode.Android;
		
		// 各種アセットのリストを登録
		AssetList.Initialize ();
		
		// グローバルストーン初期化
		GentlmanStone.Initialize ();
		
		// 接続先サーバーを設定
		if (Application.persistentDataPath.Contains("C:/Users/developer/AppData/LocalLow/dornetro/"))
		{
			// A persistent data path under one local Windows user folder selects a local server;
			// otherwise the debug flag picks the test or production server.
			API.serverURL = "http://127.0.0.1/LGS2_Escape_SevenJewel/";
		}
		else
		{
			if (L3_Debug.isEnableDebug == false)
			{
				API.serverURL = "https://general.game-server.example/Escape_SevenJewel/";
			}
			else
			{
				API.serverURL = "http://test.game-server.example/test/Escape_SevenJewel/";
			}
		}
		// 環境変数 API_SERVER_URL があればそちらを接続先にする
		string url = Environment.GetEnvironmentVariable ("API_SERVER_URL");
		// Applied last, so a non-empty API_SERVER_URL overrides all three choices above. API
		// appends api.html to it unchanged.
		if (!string.IsNullOrEmpty (url)) API.serverURL = url;
		
		// タッチエフェクトを作成する
		L3_Main.UpdateAction = () =>
		{
			if (Input.GetMouseButtonDown (0))
			{
				GameObject effectObject = Instantiate (L3_Asset.LoadPrefab ("TapEffectPrefab")) as GameObject;
				// The effect is parented to the camera and placed at the input position in the
				// camera's local space.
				effectObject.transform.parent = L3.camera.transform;
				effectObject.transform.localPosition = L3_Input.GetMousePosition ();
			}
		};
		
		// 広告設定
		AdSetting.Initialize ();
		
		// プッシュ通知の準備
		NotificationController.Initialize ();
		
		// 最初に表示するレイアウトとしてタイトルを設定
		L3_Initializer.gameFirstLayout = L3_Asset.Load ("Layout_Title", typeof(GameObject)) as GameObject;
	}
}
