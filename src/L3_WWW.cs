/*
 * Fetches a URL by GET in a coroutine hosted by L3_Main.instance and retries on network or HTTP
 * errors. Each attempt uses a fresh request that is disposed once its result has been read. On
 * success the body goes to successAction and the loop stops. A failure logs a warning and waits
 * before the next attempt.
 */
using System.Collections;//コルーチンに必要
using UnityEngine;
using UnityEngine.Networking;

// サーバー通信
public class L3_WWW
{
    // GETしてsuccessActionに本文を渡す。失敗したらretrySeconds秒おきにretryCount回やり直し、だめならerrorAction
    public static void GetServerResponceAsync(string url, int retryCount, float retrySeconds, System.Action<string> successAction, System.Action errorAction)
    {
        L3_Main.instance.StartCoroutine(GetServerResponce(url, retryCount, retrySeconds, successAction, errorAction));
    }

    private static IEnumerator GetServerResponce(string url, int retryCount, float retrySeconds, System.Action<string> successAction, System.Action errorAction)
    {
        for (int i = 0; ; i++)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            bool isError = request.isNetworkError || request.isHttpError;
            string text = isError ? request.error : request.downloadHandler.text;
            request.Dispose();

            if (!isError)
            {
                successAction(text);
                yield break;
            }
            L3_Debug.LogWarning("L3_WWW:「" + url + "」の通信に失敗しました " + text);
            // With retryCount 2 there are up to three attempts (i = 0, 1, 2) before errorAction
            // runs.
            if (i >= retryCount)
            {
                errorAction();
                yield break;
            }
            yield return new WaitForSeconds(retrySeconds);
        }
    }
}
