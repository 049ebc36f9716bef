using System.Collections;//コルーチンに必要
using UnityEngine;

// レイアウト（画面）の基底クラス
public class L3_LayoutController : L3_MonoBehaviour
{
    // レイアウト開始時にコルーチンとして呼ばれる
    public virtual IEnumerator OnActiveLayout()
    {
        yield return null;
    }

    /// <summary>
    /// Runs OnActiveLayout once, before the first frame. Subclasses override OnActiveLayout, not
    /// Start.
    /// </summary>
    private void Start()
    {
        StartCoroutine(OnActiveLayout());
    }

    // レイアウト以下のパスのGameObjectを返す
    public GameObject Find(string path)
    {
        Transform TF = transform.Find(path);
        // Returns null after the warning, so a chained GetComponent on the result would throw.
        if (TF == null)
        {
            L3_Debug.LogWarning("L3_LayoutController.Find:「" + path + "」が見つかりません");
            return null;
        }
        return TF.gameObject;
    }

    // 指定プラットフォームのときだけ表示する
    public void MonoPlatformObject(L3.PlatformMode platformMode, GameObject obj)
    {
        obj.SetActive(L3.platformMode == platformMode);
    }

    // レイアウトルートの中身を差し替える
    public static void ChangeLayout(string layoutName, bool blackOut = true)
    {
        if (!blackOut)
        {
            ReplaceLayout(layoutName);
            return;
        }
        // The old layout is swapped only once the screen is fully black, then faded back in.
        L3_BlackOutController.BlackOut(() =>
        {
            ReplaceLayout(layoutName);
            L3_BlackOutController.BlackIn();
        });
    }

    private static void ReplaceLayout(string layoutName)
    {
        Transform root = L3_LayoutRoot.layoutRootObject.transform;
        // Destroy is deferred to the end of the frame. Children stay in place and indexes stay
        // valid during this loop.
        for (int i = 0; i < root.childCount; i++)
        {
            Destroy(root.GetChild(i).gameObject);
        }
        GameObject layout = Instantiate(L3_Asset.LoadPrefab(layoutName));
        layout.transform.parent = root;
    }
}
