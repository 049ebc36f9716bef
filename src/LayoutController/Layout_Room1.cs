/*
 * Declares plain data holders for story lines and the controller for the first room's main view.
 * StorySetting nests two integer-keyed levels of StoryLineSetting, each entry holding a voice file
 * name, a face and a text. On activation the controller marks the view as non-detail and indexes
 * its objects. It binds click targets that open detail views or show a remark, and opens story 2
 * once after item 11 is obtained. Finally it redraws objects from flags and sets the arrows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Story
{
    public class StorySetting
    {
        public Dictionary<int, Dictionary<int, StoryLineSetting>> storyData; // "storyData"の値を格納
    }

    public class StoryLineSetting
    {
        public string voiceFileName; // "voiceFileName"の値を格納
        public string face; // "face"の値を格納
        public string mainText; // "mainText"の値を格納
    }
}

/// <summary>
/// Room1 レイアウト制御クラス
/// </summary>
public class Layout_Room1 : L3_LayoutController
{
    private static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

    public override IEnumerator OnActiveLayout()
    {
        // SetArrow and the Back arrow read IsDetail, so it is set before SetArrow runs at the end.
        UserData.IsDetail = false;

        // A new dictionary is assigned so that Layout_Game.GO, which still refers to the game
        // layout's index, does not receive room objects.
        Layout_Game.roomGO = new Dictionary<string, GameObject>();
        Layout_Game.GetAllGameObject(gameObject);
        roomGO = Layout_Game.roomGO;

        // 花瓶クリックターゲット
        L3_ClickEvent.SetOnClickEvent(roomGO["Vase"],
            () =>
            {
                // Vase and JewelryBox both open detail 1 of the current room, for example
                // Layout_Room1_Detail1.
                Layout_Game.ChangeRoom(UserData.nowRoom, 1);
            }, false);

        // 宝石箱クリックターゲット
        L3_ClickEvent.SetOnClickEvent(roomGO["JewelryBox"],
            () =>
            {
                Layout_Game.ChangeRoom(UserData.nowRoom, 1);
            }, false);

        // いすクリックターゲット
        L3_ClickEvent.SetOnClickEvent(roomGO["ChairRight_1"],
            () =>
            {
                Layout_Game.ChangeRoom(UserData.nowRoom, 3);
            }, false);

        L3_ClickEvent.SetOnClickEvent(roomGO["ChairRight_2"],
            () =>
            {
                Layout_Game.ChangeRoom(UserData.nowRoom, 3);
            }, false);

        // 棚クリックターゲット
        L3_ClickEvent.SetOnClickEvent(roomGO["Shelf"],
            () =>
            {
                Layout_Game.ChangeRoom(UserData.nowRoom, 4);
            }, false);

        // 窓クリックターゲット
        L3_ClickEvent.SetOnClickEvent(roomGO["Window"],
            () =>
            {
                Layout_Game.SetTapText("komari", "外はいいお天気なのに、私はユーウツです…");
            }, false);

        // ShowStory2 is set before the story opens, so story 2 appears only on the first
        // activation after item 11 was obtained.
        if(UserData.GetFlag("Item11Get") && !UserData.GetFlag("ShowStory2")){
            UserData.SetFlag("ShowStory2", true);
            Layout_Game.OpenStory(2);
        }

        ChangeImagesByFlag();

        Layout_Game.SetArrow();
        yield return null;
    }

    /// <summary>
    /// フラグによって画像を切り替える
    /// </summary>
    private void ChangeImagesByFlag(){

        // The orange jewel is always hidden in this view; Layout_Room1_Detail1 shows it until it
        // is picked up.
        roomGO["JewelOrange"].SetActive(false);

        // Once item 10 is used, the first chair object is swapped for the second; both open detail
        // 3.
        if(UserData.GetFlag("Item10Use")){
            roomGO["ChairRight_1"].SetActive(false);
            roomGO["ChairRight_2"].SetActive(true);
        }

        // Jewels are only switched on here, never off, so otherwise their state comes from the
        // prefab.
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
}
