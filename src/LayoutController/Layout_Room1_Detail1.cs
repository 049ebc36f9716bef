/*
 * Controls detail view 1 of the first room. Setting IsDetail makes SetArrow show only Back. It
 * indexes the view's objects and binds the jewelry box, which opens detail 2, along with the hint
 * coin and the orange jewel. Each pickup updates UserData and refreshes the shared game display
 * through Layout_Game. It then reruns ChangeImagesByFlag so the picked object disappears at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// [Room1_Detail1詳細] レイアウト制御クラス
/// </summary>
public class Layout_Room1_Detail1 : L3_LayoutController
{
    private static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();
    public override IEnumerator OnActiveLayout()
    {
        UserData.IsDetail = true;

        Layout_Game.roomGO = new Dictionary<string, GameObject>();
        Layout_Game.GetAllGameObject(gameObject);
        roomGO = Layout_Game.roomGO;

        // 宝石箱クリックターゲット
        L3_ClickEvent.SetOnClickEvent(roomGO["JewelryBox"],
            () =>
            {
                Layout_Game.ChangeRoom(UserData.nowRoom, 2);
            }, false);

        // ヒントコイン
        L3_ClickEvent.SetOnClickEvent(roomGO["HintCoin"],
            () =>
            {
                GetHintCoin();
            }, false);

        // 宝石
        L3_ClickEvent.SetOnClickEvent(roomGO["JewelOrange"],
            () =>
            {
                Item1Get();
            }, false);

        ChangeImagesByFlag();

        Layout_Game.SetArrow();
        yield return null;
    }

    /// <summary>
    /// フラグによって画像を切り替える
    /// </summary>
    private void ChangeImagesByFlag()
    {

        // GetHintCoin_1 and Item1Get hide the pickups on every later visit. Jewels 1 to 7 are
        // switched on by their Use flags and never hidden here.
        if (UserData.GetFlag("GetHintCoin_1"))
        {
            roomGO["HintCoin"].SetActive(false);
        }

        if (UserData.GetFlag("Item1Get"))
        {
            roomGO["JewelOrange"].SetActive(false);
        }


        if (UserData.GetFlag("Item1Use"))
        {
            roomGO["Jewel_1"].SetActive(true);
        }
        if (UserData.GetFlag("Item2Use"))
        {
            roomGO["Jewel_2"].SetActive(true);
        }
        if (UserData.GetFlag("Item3Use"))
        {
            roomGO["Jewel_3"].SetActive(true);
        }
        if (UserData.GetFlag("Item4Use"))
        {
            roomGO["Jewel_4"].SetActive(true);
        }
        if (UserData.GetFlag("Item5Use"))
        {
            roomGO["Jewel_5"].SetActive(true);
        }
        if (UserData.GetFlag("Item6Use"))
        {
            roomGO["Jewel_6"].SetActive(true);
        }
        if (UserData.GetFlag("Item7Use"))
        {
            roomGO["Jewel_7"].SetActive(true);
        }
    }

    /// <summary>
    /// ヒントコインを入手
    /// </summary>
    private void GetHintCoin()
    {
        // The counter is raised before SetHintCoinCount so the display shows the new total.
        UserData.CountUpHintCoin();
        Layout_Game.SetHintCoinCount();
        Layout_Game.SetTapText("warai", "ヒントコインを入手しました");
        L3_Sound.PlaySEAutoChannel(
            L3_Asset.Load("hintcoin", typeof(AudioClip)) as AudioClip, 0.7f);
        // The flag is set before ChangeImagesByFlag so the coin disappears right away and stays
        // hidden on later visits.
        UserData.SetFlag("GetHintCoin_1", true);
        ChangeImagesByFlag();

    }

    /// <summary>
    /// 1番の宝石を入手
    /// </summary>
    private void Item1Get(){
        // With a full bag GetItem would store nothing. Returning here therefore keeps Item1Get
        // unset and the jewel visible for a later try.
        if (UserData.GetFlag("ItemMax"))
        {
            Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");
            return;
        }
        Layout_Game.GetItem(1);
        // From now on this flag hides the orange jewel in this view.
        UserData.SetFlag("Item1Get", true);
        Layout_Game.SetTapText("warai", "こんな所に！");
        L3_Sound.PlaySEAutoChannel(
            L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);
        ChangeImagesByFlag();
    }

}
