/*
 * Registers assets by name and loads them from either the Resources folder or a downloaded asset
 * bundle. Add records each name's source type, target and file name in three parallel
 * dictionaries, and AddAssetBundleUrl records where each bundle is fetched from.
 * DownloadAssetBundle hands that URL to a loader component created by Initialize. Load later asks
 * the same loader for the asset once the bundle reports as downloaded. Initialize must run before
 * any bundle call, because the loader is null until then.
 */
using System.Collections.Generic;//辞書データに必要
using UnityEngine;

public class L3_Asset
{
    private static bool isInitialized = false;
    private static GameObject GO;

    /// <summary>
    /// All four dictionaries are keyed by asset or bundle name, and types doubles as the list of
    /// names that have been added.
    /// </summary>
    private static Dictionary<string, AssetType> types = new Dictionary<string, AssetType>();
    private static Dictionary<string, string> targets = new Dictionary<string, string>();
    private static Dictionary<string, string> fileNames = new Dictionary<string, string>();
    private static Dictionary<string, string> assetUrl = new Dictionary<string, string>();

    private static L3_AssetBundleLoader assetBundleLoader;

    public enum AssetType
    {
        Resources,
        AssetBundle

    }



    public static void Initialize()
    {
        if (isInitialized) return;
        GO = new GameObject("L3_AssetBundleLoader");
        Object.DontDestroyOnLoad(GO);
        assetBundleLoader = GO.AddComponent<L3_AssetBundleLoader>();
        isInitialized = true;
    }


    public static void AddAssetBundleUrl(string assetBundleName, string url)
    {

        if (assetUrl.ContainsKey(assetBundleName))
        {
            // Re-registering a bundle replaces its URL after this warning.
            L3_Debug.LogWarning("L2.Asset.AddAssetBundleUrl:「" + assetBundleName + "」は既に登録されています。assetBundleName「" + assetBundleName + "」 url" + url + "」で上書きされます");
        }
        assetUrl[assetBundleName] = url;

    }



    /// <summary>
    /// Adding a name again overwrites all three entries after a warning. An empty fileName means
    /// the file shares the asset's name, so Add("Enemy", Resources, "Prefabs") stores the file name
    /// Enemy.
    /// </summary>
    public static void Add(string assetName, AssetType assetType, string target, string fileName = "")
    {
        if (string.IsNullOrEmpty(fileName))
        {
            fileName = assetName;
        }
        if (IsAdded(assetName))
        {
            L3_Debug.LogWarning("L2.Asset:「" + assetName + "」は既にAddされています。AssetType「" + assetType + "」 target「" + target + "」で上書きされます");
        }
        types[assetName] = assetType;
        targets[assetName] = target;
        fileNames[assetName] = fileName;
    }


    public static bool IsAdded(string assetName)
    {
        return types.ContainsKey(assetName);
    }



    /// <summary>
    /// Returns null both when the load fails and when the loaded object is not a GameObject.
    /// </summary>
    public static GameObject LoadPrefab(string fileName)
    {
        return (Load(fileName, typeof(GameObject))) as GameObject;
    }



    /// <summary>
    /// The fileName parameter is the name given to Add, not the stored file name. An unregistered
    /// name logs an error and returns null.
    /// </summary>
    public static System.Object Load(string fileName, System.Type loadType)
    {
        System.Object ret = null;
        if (!types.ContainsKey(fileName))
        {
            L3_Debug.LogError("L2.Asset:「" + fileName + "」はAddされていません！");
            return ret;
        }

        if (types[fileName] == AssetType.Resources)
        {
            string folderPath = targets[fileName];
            // A separator is added only when missing. Target "Prefabs" with file "Enemy" gives
            // "Prefabs/Enemy", "Prefabs/" is used as it is, and an empty target loads "Enemy" from
            // the Resources root.
            if (folderPath.Length > 0 && folderPath.Substring(folderPath.Length - 1, 1) != "/")
            {
                folderPath += "/";
            }
            ret = Resources.Load(folderPath + fileNames[fileName], loadType);
            if (ret == null)
            {
                L3_Debug.LogWarning("L3_Asset:「" + fileName + "」は Resources.Load( " + folderPath + fileNames[fileName] + " ) の結果Nullでした");
            }
        }


        else if (types[fileName] == AssetType.AssetBundle)
        {
            // For bundle assets the target is the bundle name. A bundle that has not finished
            // downloading yields null with a warning rather than an error.
            if (!IsDownLoaded(targets[fileName]))
            {
                L3_Debug.LogWarning("L3_Asset:「" + targets[fileName] + "」は ダウンロードされていません");
                return null;
            }
            ret = assetBundleLoader.GetLoadedBundles(targets[fileName], fileNames[fileName], loadType);
        }

        return ret;
    }



    /// <summary>
    /// With no registered URL, the error callback runs at once, before this method returns.
    /// Otherwise the three callbacks run later from the loader's coroutine.
    /// </summary>
    public static void DownloadAssetBundle(string assetBundleName, System.Action loadingAction, System.Action successAction, System.Action errorAction, int version = 1)
    {
        if (!assetUrl.ContainsKey(assetBundleName))
        {
            L3_Debug.LogWarning("L3_Asset.DownloadAssetBundle:「" + assetBundleName + "」はURLが登録されていません");
            errorAction();
            return;
        }
        assetBundleLoader.StartCoroutine(assetBundleLoader.LoadAssetBundleFromWWW(assetBundleName, assetUrl[assetBundleName], loadingAction, successAction, errorAction, version));
    }



    public static bool IsDownLoaded(string assetBundleName)
    {
        return assetBundleLoader.IsDownLoaded(assetBundleName);
    }


    public static string MultiPlatformAssetUrl(string baseUrl)
    {
        var url = baseUrl;

        return url;
    }

}
