using System.Collections;//コルーチンに必要
using System.Collections.Generic;//辞書データに必要
using UnityEngine;
using UnityEngine.Networking;

// AssetBundleのダウンロードと保持（L3_Asset.Initializeで作られる）
public class L3_AssetBundleLoader : MonoBehaviour
{
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Coroutine that downloads a bundle and keeps it under assetBundleName. The callbacks may be
    /// null. On failure only errorAction runs.
    /// </summary>
    public IEnumerator LoadAssetBundleFromWWW(string assetBundleName, string url, System.Action loadingAction, System.Action successAction, System.Action errorAction, int version)
    {
        if (loadingAction != null) loadingAction();

        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        AssetBundle bundle = null;
        if (!request.isNetworkError && !request.isHttpError)
        {
            // 同じバンドルは二重に読み込めないので、読み込み済みなら先に解放する
            if (bundles.ContainsKey(assetBundleName))
            {
                // Unload(false) drops only the old bundle. Assets already loaded from it stay
                // alive.
                bundles[assetBundleName].Unload(false);
                bundles.Remove(assetBundleName);
            }
            // If the bytes are not a valid bundle, this gives null. The old entry is already gone
            // by then, so IsDownLoaded turns false.
            bundle = AssetBundle.LoadFromMemory(request.downloadHandler.data);
        }
        request.Dispose();

        if (bundle == null)
        {
            L3_Debug.LogWarning("L3_AssetBundleLoader:「" + assetBundleName + "」のダウンロードに失敗しました");
            if (errorAction != null) errorAction();
            yield break;
        }
        bundles[assetBundleName] = bundle;
        if (successAction != null) successAction();
    }

    public bool IsDownLoaded(string assetBundleName)
    {
        return bundles.ContainsKey(assetBundleName);
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name that is not loaded. Check IsDownLoaded first.
    /// </summary>
    public Object GetLoadedBundles(string assetBundleName, string fileName, System.Type loadType)
    {
        return bundles[assetBundleName].LoadAsset(fileName, loadType);
    }
}
