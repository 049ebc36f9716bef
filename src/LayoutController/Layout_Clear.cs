/*
 * Wires the buttons of the clear screen: it indexes this layout's descendants by name, then binds
 * four buttons, three of which open external pages and one of which returns to the title layout.
 * Each button also plays the tap sound at volume 0.7. After one frame it shows the banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// [クリア] レイアウト制御クラス
/// </summary>
public class Layout_Clear : L3_LayoutController
{
    private static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();
    public override IEnumerator OnActiveLayout()
    {
        // A new dictionary is assigned before indexing so this layout's objects do not mix with
        // entries left by earlier layouts. GO keeps its reference even after other controllers
        // assign a new dictionary to Layout_Game.roomGO.
        Layout_Game.roomGO = new Dictionary<string, GameObject>();
        Layout_Game.GetAllGameObject(gameObject);
        GO = Layout_Game.roomGO;

        // 次の商品へもどる
        L3_ClickEvent.SetOnClickEvent(GO["ButtonNext"],
            () =>
            {
                Application.OpenURL(URL.GetHomePageEscapeURL());
                L3_Sound.PlaySEAutoChannel(
                    L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
            }, false);

        // レビューする
        L3_ClickEvent.SetOnClickEvent(GO["ButtonReview"],
            () =>
            {
                Application.OpenURL(URL.GetStoreURL());
                L3_Sound.PlaySEAutoChannel(
                    L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
            }, false);

        // Topへ戻る
        L3_ClickEvent.SetOnClickEvent(GO["ButtonTop"],
            () =>
            {
                L3_LayoutController.ChangeLayout("Layout_Title", false);
                L3_Sound.PlaySEAutoChannel(
                    L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
            }, false);

        // 運さん電鉄アプリへ
        L3_ClickEvent.SetOnClickEvent(GO["ButtonApp"],
            () =>
            {
                Application.OpenURL(URL.GetNarikinDentetsuStoreURL());
                L3_Sound.PlaySEAutoChannel(
                    L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
            }, false);

        yield return null;

        AdSetting.ShowBanner();
    }
}
