/*
 * Handles the paid stone currency: Android in-app purchases through the IAP plugin, crediting each
 * purchase on the server, and a local queue of credits to retry. A purchase goes from BuyStone to
 * UpStoneAndroidPayment to DownLoadDiaCount, which refreshes the shared static stoneCount. Failed
 * credits are saved in PlayerPrefs under L2_UpStoneRetryList by SetRetry and replayed by
 * RetryGameServerPointUp. RetryAndroidConsume consumes store purchases that were left unconsumed.
 * Initialize creates the store listener object and initialises IAP once per run.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class GentlmanStone {
    //所持している石の数
    public static int stoneCount = -1;
    public static void Initialize(){
        // Repeated calls return here, so only one listener GameObject is created and IAP.init runs
        // once.
        if( initialized ){
            return;
        }

        // The listener object is kept across scene loads with DontDestroyOnLoad, so it is not
        // destroyed when the scene changes.
        GameObject eventController = new GameObject("GoogleIABEventListener");
        eventController.AddComponent<GoogleIABEventListener>();
        UnityEngine.Object.DontDestroyOnLoad(eventController);

        string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
     
        IAP.init(publicKey);

        initialized = true;
    }
    /// <summary>
    /// Set only after IAP.init returns, and static, so it lasts for the whole run.
    /// </summary>
    static private bool initialized = false;


    //ダイヤモンド(残り石数)を取得
    public static void DownLoadDiaCount(Action successAction, Action errorAction){
        // Quotes are written as backslash-escaped quotes, the same form the other request bodies
        // in these files use.
        string dataJsonString =
            "{\\\"userId\\\"      :\\\"" + UserId.id + "\\\"}";

        API.APIRequest("getDiaCount", string.Empty + dataJsonString, (object o) => {
            Dictionary<string, object> results = MiniJSON.Json.Deserialize( (string)o ) as Dictionary<string, object>;
            // The server sends the count as a string. A missing key or a non-numeric value throws
            // here, and then successAction is not reached.
            stoneCount = int.Parse( (string)results["stoneCount"] );

            successAction();
        }, () => {
            errorAction();
        });
    }

    /// <summary>
    /// Maps a stone count to a store product id. 120 is the only entry, so BuyStone with any other
    /// count throws KeyNotFoundException. RetryAndroidConsume queries every product id listed here.
    /// </summary>
    static private Dictionary<int,string> buyableItemList = new Dictionary<int, string>(){
        {120,"all_hint"},
    };
    //石を購入する
    public static void BuyStone(int buyCount, Action successAction, Action errorAction){
        /*AndroidのInApp専用：*/

        //引き数に渡された課金アイテムの購入
        IAP.purchaseConsumableProduct_Android(buyableItemList[buyCount], (bool didSucceed, string error, GooglePurchase purchase) => {
            // After a store success the purchase is credited on the server, and successAction
            // fires only when both that credit and the count refresh succeed. If the credit fails
            // the caller gets no callback; UpStoneAndroidPayment queues the purchase instead. A
            // failed store purchase calls errorAction.
            if( didSucceed ){
                UpStoneAndroidPayment(purchase.signature, purchase.originalJson, "normal", () => {
                    successAction();

					L3_Debug.Log(" nyan::課金によるポイントアップ成功");
                }, () => {
					L3_Debug.Log(" nyan::課金によるポイントアップ失敗");
                });
            }
            else {
                errorAction();
            }
        });
    }



    //購入成功のステータスが取れた時に呼ぶ
    //サーバー側でポイント増加させる
    static private void UpStoneAndroidPayment(string signature, string originalJson, string value1="", Action successAction=null, Action errorAction=null){
        // The body carries userId, signature, the store's originalJson, the app version and a free
        // tag in value1. The tags used in this file are normal, retry Consume and retry UpStone.
        string jsonString = "{";
        jsonString += "\\\"userId\\\"      :\\\"" + UserId.id + "\\\",";
        jsonString += "\\\"signature\\\"    :\\\"" + signature + "\\\",";
        // originalJson is itself JSON, so its quotes are escaped to the same backslash-quote form
        // as the body around it. signature and value1 go in unescaped.
        jsonString += "\\\"originalJson\\\" :\\\"" + originalJson.Replace("\"", "\\\\\\\"") + "\\\",";
        jsonString += "\\\"appVersion\\\"   :\\\"" + Application.version + "\\\",";
        jsonString += "\\\"value1\\\"       :\\\"" + value1 + "\\\"}";

        API.APIRequest("payAndroid", jsonString, (object o) => {

            // The stone count is reloaded after the server credit. If that reload fails, the empty
            // handler means successAction is never called.
            DownLoadDiaCount(() => {
                successAction();
            }, ()=>{});

        }, () => {
            // The failed credit is appended to the retry list with an empty receipt before
            // errorAction runs.
            SetRetry(signature,originalJson);
            errorAction();
        });
    }


    //iOS購入成功のステータコードがとれた時に呼ぶ
    //サーバー側でポイント増加させる
    static private void UpStoneIOSPayment(string receipt, string value1="", Action successAction=null, Action errorAction=null){
        // Same body layout as the Android request, with the receipt in place of signature and
        // originalJson.
        string jsonString = "{";
        jsonString += "\\\"userId\\\"      :\\\"" + UserId.id + "\\\",";
        jsonString += "\\\"receipt\\\"      :\\\"" + receipt + "\\\",";
        jsonString += "\\\"appVersion\\\"   :\\\"" + Application.version + "\\\",";
        jsonString += "\\\"value1\\\"       :\\\"" + value1 + "\\\"}";

        API.APIRequest("payIOS", jsonString, (object o) => {


            //未消費管理配列から削除
            string csv = PlayerPrefs.GetString("IAP_iOS_UnCosumeReceipts", string.Empty);
            // The stored receipts are comma-separated. The loop rebuilds the string without the
            // credited receipt and without empty items: r1,r2,r3 with receipt r2 gives r1,r3, and
            // every copy of r2 is dropped.
            string[] unCosumeReceiptList = csv.Split(',');
            csv = string.Empty;

            int retryReceiptCount = 0;
            foreach(string str in unCosumeReceiptList ){
                if(str == string.Empty)continue;
                if(str == receipt) continue;

                if(retryReceiptCount != 0){
                    csv += ",";
                }
                csv += str;
                retryReceiptCount++;
            }

            // This is written before the count reload, so the receipt is removed even if
            // DownLoadDiaCount fails.
            PlayerPrefs.SetString("IAP_iOS_UnCosumeReceipts", csv);

            DownLoadDiaCount(() => {
                successAction();
            }, ()=>{});

        }, () => {
            string val3 = receipt;
            // iOS failures are queued with only the receipt set; signature and originalJson are
            // empty.
            SetRetry(string.Empty,string.Empty,val3);
            errorAction();
        });
    }


    //リトライ処理用リスト
    //失敗項目をローカルに保持しておいて後でリトライする
    static private void SetRetry(string signature="", string originalJson="",string receipt=""){
        // The queue is a JSON array of objects, each with signature, originalJson and receipt
        // fields.
        string retryStr = PlayerPrefs.GetString("L2_UpStoneRetryList");

        string json = "[";
        int count = 0;
        // Each stored entry is written back in the same shape, with quotes in originalJson escaped
        // again because deserializing unescaped them. If the stored text is empty or not an array,
        // the exception is swallowed and the queue restarts with only the new entry.
        try {
            List<object> results = Json.Deserialize( retryStr ) as List<object>;
            foreach(var data in results){
                Dictionary<string, object> subResult = data as Dictionary<string, object>;
                if(count != 0)json += ",";
                json += "{";
                json += " \"signature\":\"" + (string)subResult["signature"] + "\"";
                json += ",\"originalJson\":\"" + ((string)subResult["originalJson"]).Replace("\"", "\\\"") + "\"";
                json += ",\"receipt\":\"" + (string)subResult["receipt"] + "\"";
                json += "}";

                count++;
            }
        }
        catch (Exception e) {}

        // A comma is needed only after copied entries: two old entries give [{old},{old},{new}].
        if(count != 0)json += ",";
        json += "{";
        json += "\"signature\":\"" + signature + "\"";
        json += ",\"originalJson\":\"" + originalJson.Replace("\"", "\\\"") + "\"";
        json += ",\"receipt\":\"" + receipt + "\"";
        json += "}";
        json += "]";

        PlayerPrefs.SetString("L2_UpStoneRetryList", json);
    }

    //リトライ処理
    public static void RetryConsumeAndPointUp(Action successAction){
        //AndroidのみLocalData保持にしないといけないためまとめて呼ぶ
        RetryAndroidConsume(successAction);

        //店舗側のポイント更新のリトライ
        RetryGameServerPointUp(successAction);
    }
    //AndroidのみLocalData保持にしないといけないため分離
    //処理はConsume -> GameServerUpPoint
    static private void RetryAndroidConsume(Action successAction){
        //消費できてない課金ポイントを全部消費する
        List<string> consummerProductIdList = new List<string>();
        // Every product id in buyableItemList is requested and passed as both arguments of
        // requestProductData.
        foreach ( KeyValuePair<int,string> kvp in buyableItemList ) {
            consummerProductIdList.Add(kvp.Value);
        }

        IAP.requestProductData(consummerProductIdList.ToArray(), consummerProductIdList.ToArray(), (List<IAPProduct> productList) => {
            L3_Debug.Log("Consumeをリトライします");
            // IAP.androidPurchasedItems is read once the product request returns. An empty list
            // ends the retry without calling successAction.
            List<GooglePurchase> retryItemList = IAP.androidPurchasedItems;
            if(retryItemList.Count == 0){
                L3_Debug.Log("リトライ対象のConsumeはありません");
                return;
            }

            //どうせ来月の今日に呼ばれるので１件づつ消しときます
            foreach(var data in retryItemList){
                L3_Debug.Log("リトライ :" + data.productId);
                // A consumed item is then credited with the retry Consume tag. successAction runs
                // after that credit and the count reload succeed; a failed credit joins the retry
                // list.
                IAP.consumeOnly_Android( data.productId, (bool didSucceed, string error, GooglePurchase purchase) => {
                    if( didSucceed ){
                        L3_Debug.Log("リトライConsume成功");

                        UpStoneAndroidPayment(purchase.signature, purchase.originalJson, "retry Consume", () => {
                            successAction();

                            L3_Debug.Log("リトライConsumeによるポイントアップ成功");
                        }, () => {
                            L3_Debug.Log("リトライConsumeによるポイントアップ失敗");

                        });
                    }
                    else {
                        L3_Debug.Log("リトライConsume失敗");
                    }
                });
                // The break stops after the first item, so each call consumes at most one
                // purchase.
                break;
            }

        });
    }

    static public void RetryIOSConsume(Action successAction){
        /***iOSは必要なし ***/
        /***レシートを保持しているので不要 ***/
    }

    //PointUpに失敗したデータを取得し、リトライ
    static private void RetryGameServerPointUp(Action successAction){
        // The list is cleared before replaying, so entries that fail again are re-added by
        // SetRetry to a fresh list rather than doubled.
        string retryStr = PlayerPrefs.GetString("L2_UpStoneRetryList");

        //リトライ完了
        PlayerPrefs.SetString("L2_UpStoneRetryList", string.Empty);


        // If parsing fails, results is either null or left as this empty list, and both count as
        // nothing to retry.
        List<object> results = new List<object>();

        try {
            results = Json.Deserialize( retryStr ) as List<object>;
        }
        catch (Exception e) {}

        // With nothing queued, successAction is called once here. Otherwise it runs once for each
        // entry whose credit and count reload succeed.
        if( results == null || results.Count == 0 ){
            L3_Debug.Log("リトライUpStoneの対象はありません");
            successAction();
            return;
        }
        L3_Debug.Log("リトライUpStoneの対象件数：" + results.Count);


        foreach(var data in results){
            Dictionary<string, object> subResult = data as Dictionary<string, object>;

            string signature = string.Empty;
            string originalJson = string.Empty;
            // An entry missing signature or originalJson throws here and is skipped. The receipt
            // field is not read.
            try {
                signature = (string)subResult["signature"];
                originalJson = (string)subResult["originalJson"];
            }
            catch (Exception e) {
                continue;
            }

            //リトライPayment
            UpStoneAndroidPayment(signature, originalJson, "retry UpStone", () => {
                successAction();

                L3_Debug.Log("リトライUpStoneによるポイントアップ成功");
            }, () => {
                L3_Debug.Log("リトライUpStoneによるポイントアップ失敗");

            });
        }
    }
}
