using UnityEngine;
using UnityEngine.SceneManagement;// SceneManagerを使うのに必要

// L3_Prefabのルートに付く
public class L3_Main : MonoBehaviour
{
    // コルーチンを回すためのインスタンス
    public static L3_Main instance;

    // 毎フレーム呼ばれる処理
    public static System.Action UpdateAction;

    public void SetSelfInstance()
    {
        instance = this;
    }

    void Update()
    {
        // Every frame, whatever is attached to UpdateAction runs. Null means nothing to do.
        if (UpdateAction != null) UpdateAction();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Unity passes true when the app goes to the background and false when it comes back.
        if (pauseStatus)
        {
            OnPause.OnPauseAction();
        }
        else
        {
            OnPause.OnResumeAction();
        }
    }

    public static void ChangeSceneToMainScene()
    {
        SceneManager.LoadScene("MainScene");
    }

    // 最初のレイアウトをレイアウトルートの下に作る
    public static void LoadFirstLayoutForMainScene()
    {
        // Needs L3_LayoutRoot.Awake to have run first, or layoutRootObject is null.
        GameObject layout = Instantiate(L3_Initializer.gameFirstLayout);
        layout.transform.parent = L3_LayoutRoot.layoutRootObject.transform;
    }
}
