/*
 * Title screen. Continue is shown only when the nowPlayng flag is set. Start either asks through
 * Popup_StartConf whether to discard that progress or logs in straight away. Both buttons play the
 * tap sound, and a successful login moves to Layout_Game. On arrival the review popup shows when
 * both the review flag and UserData.isGetNoReviewPopup are true.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// [タイトル] レイアウト制御クラス
/// </summary>
public class Layout_Title : L3_LayoutController
{
    public override IEnumerator OnActiveLayout()
    {
        // つづきからは進行データがあるときだけ
        Find("ButtonContinue").SetActive(UserData.GetFlag("nowPlayng"));

        // はじめから
        L3_ClickEvent.SetOnClickEvent(Find("ButtonStart"),
            () =>
            {
                if (UserData.GetFlag("nowPlayng"))
                {
                    // 進行データを消していいか確認する
                    GameObject popup = Instantiate(L3_Asset.LoadPrefab("Popup_StartConf"));
                    // Parenting the popup to the title puts it under this layout's hierarchy.
                    popup.transform.parent = transform;
                }
                else
                {
                    Login();
                }
                L3_Sound.PlaySEAutoChannel(
                    L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
            }, false);

        // つづきから
        L3_ClickEvent.SetOnClickEvent(Find("ButtonContinue"),
            () =>
            {
                Login();
                L3_Sound.PlaySEAutoChannel(
                    L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
            }, false);

        if (Popup_Review.reviewflg && UserData.isGetNoReviewPopup())
        {
            Popup_Review.View();
        }

        yield return null;
    }

    /// <summary>
    /// ログインしてゲーム画面へ（失敗したときはAPIがサーバーエラーを出す）
    /// </summary>
    public static void Login()
    {
        UserId.AfterLogin(
            () =>
            {
                L3_LayoutController.ChangeLayout("Layout_Game");
            });
    }
}
