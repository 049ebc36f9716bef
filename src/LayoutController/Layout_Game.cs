/*
 * Runs the main game screen. It indexes every descendant by name, caches the renderers it redraws,
 * and binds the room arrows, hint button, text box and five bag slots. It then loads the current
 * room and draws the bag and hint coin counter. Room, detail, story and popup instances all go
 * under the shared Room transform, and ChangeRoom empties that transform behind a blackout before
 * loading the next prefab. The bag is five UserData slots where 0 means empty, and selectedItem
 * holds an item id, not a slot number. Room controllers call the static methods here to show text,
 * add or use items and refresh arrows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// [GameScene] レイアウト制御クラス
/// </summary>
public class Layout_Game : L3_LayoutController
{
    /// <summary>
    /// Set from the object named Room on activation. Every room, detail, story and popup instance
    /// is parented here, so ChangeRoom's cleanup removes them all.
    /// </summary>
    static private Transform parent; // GameObjectの親

    /// <summary>
    /// Objects of this game layout by name. It keeps the dictionary that roomGO referred to during
    /// activation, even after room controllers assign a new one to roomGO.
    /// </summary>
    static public Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();

    /// <summary>
    /// Index filled by GetAllGameObject. Room controllers replace it with a new dictionary before
    /// filling it, so it holds the most recently indexed layout.
    /// </summary>
    static public Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();


    /// <summary>
    /// Item shown by the get popup; GetItem and OnClickItemBag set it just before calling
    /// OpenPopup.
    /// </summary>
    static public int popItemNumber = 0; // ゲット画面に表示するアイテム番号

    static private TMPro.TextMeshPro tapTM; // テキストボックス

    static private SpriteRenderer characterSR; // ちびキャラ

    static private SpriteRenderer coinCountNumber1SR; // ヒントコインのカウント表示（１の位)
    static private SpriteRenderer coinCountNumber10SR; // ヒントコインのカウント表示（10の位)

    static private SpriteRenderer remainingNumberSR; // 残り数の表示

    public static SpriteManager spriteManager; // SpriteManager

    /// <summary>
    /// Number of completions needed for the hint coin reward. SetHintCoinCount compares
    /// UserData.GetComplete() with it and displays the difference.
    /// </summary>
    public static int coinMax = 5; // ヒントコインの入手のべき数

    /// <summary>
    /// Keyed by item ids 1 to 16; reading any other id through the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private static Dictionary<int, string> itemText; // アイテムの説明文

    /// <summary>
    /// Same keys as itemText. The value becomes the middle part of the mini character sprite name
    /// built in SetTapText.
    /// </summary>
    private static Dictionary<int, string> itemExpressions; // アイテムの説明時の表情

    /// <summary>
    /// Default prefab name; SetRoom overwrites it from UserData.nowRoom before loading.
    /// </summary>
    private string firstRoom = "Layout_Room1";

    /// <summary>
    /// Fills both item tables once, before any static member of the class is used.
    /// </summary>
    static Layout_Game()
    {
        itemText = new Dictionary<int, string>()
        {
            { 1, "オレンジ色の宝石です" },
            { 2, "緑色の宝石です" },
            { 3, "水色の宝石です" },
            { 4, "黄色の宝石です" },
            { 5, "紫色の宝石です" },
            { 6, "赤い宝石です" },
            { 7, "青い宝石です" },
            { 8, "お気に入りの傘です♪" },
            { 9, "トンカチです" },
            { 10, "私のハンカチです♪" },
            { 11, "部屋の鍵です" },
            { 12, "フックです" },
            { 13, "ペンチです" },
            { 14, "DVDのソフトです～" },
            { 15, "ドライバーです" },
            { 16, "ドアノブです！これで外に出られます～" }
        };
        itemExpressions = new Dictionary<int, string>()
        {
            { 1, "warai" },
            { 2, "warai" },
            { 3, "hohoemi" },
            { 4, "warai" },
            { 5, "warai" },
            { 6, "warai" },
            { 7, "warai" },
            { 8, "warai" },
            { 9, "hohoemi" },
            { 10, "warai" },
            { 11, "niga" },
            { 12, "hohoemi" },
            { 13, "hohoemi" },
            { 14, "warai" },
            { 15, "hohoemi" },
            { 16, "warai" }
        };
    }

    /* ゲーム用関数 */


    /// <summary>
    /// gameObject内の子孫オブジェクトをすべて取得し、roomGOに格納する
    /// </summary>
    /// <param name="target"></param>
    static public void GetAllGameObject(GameObject target)
    {
        // GetComponentInChildren checks the object itself first, and every GameObject has a
        // Transform, so this is the target's own transform.
        Transform targetChildren = target.GetComponentInChildren<Transform>();

        if (targetChildren.childCount == 0)
        {
            return;
        }

        // Walks depth first. A later object with the same name overwrites the earlier entry.
        // Entries are added to whatever dictionary roomGO currently refers to, without clearing
        // it.
        foreach (Transform child in targetChildren)
        {
            roomGO[child.name] = child.gameObject;
            GetAllGameObject(child.gameObject);
        }
    }

    /* ---------------- */

    /// <summary>
    /// 初期化ルーチン
    /// </summary>
    /// <returns>レイアウト初期化を制御するIEnumeratorオブジェクト</returns>
    public override IEnumerator OnActiveLayout()
    {
        GetAllGameObject(gameObject);
        // GO becomes the same dictionary instance as roomGO. Room controllers must therefore
        // assign a new dictionary to roomGO rather than clear it, or these entries would be lost.
        GO = roomGO;

        // Must be set before SetRoom, OpenStory and the popups, which all parent their instances
        // to it.
        parent = Find("Room").transform; // イベント用の親

        // 表示する文字のTextMeshPro
        tapTM = GO["TapText"].GetComponent<TMPro.TextMeshPro>();

        //ヒントコインのカウント表示
        coinCountNumber1SR = GO["NumberW_1"].GetComponent<SpriteRenderer>();
        coinCountNumber10SR = GO["NumberW_10"].GetComponent<SpriteRenderer>();

        //ヒントコインの残り表示
        remainingNumberSR = GO["RemainingNumber"].GetComponent<SpriteRenderer>();

        // ちびキャラSpriteRenderer
        characterSR = GO["MiniCharacter"].GetComponent<SpriteRenderer>();

        spriteManager = (L3_Asset.Load("GameSprite_SpriteManager", typeof(GameObject)) as GameObject).GetComponent<SpriteManager>();

        // Story 1 opens on every activation until the isTutorial flag is set, which SetTutorial
        // does.
        if (!UserData.GetFlag("isTutorial"))
        {
            OpenStory(1);
        }

        // Room切り替え矢印　左
        L3_ClickEvent.SetOnClickEvent(GO["RoomChangeArrowLeft"],
            () =>
            {
                // The room number changes before ChangeRoom, so the new prefab follows it; for
                // example, pressing left in room 4 loads Layout_Room3.
                UserData.nowRoom --;
                Layout_Game.ChangeRoom(UserData.nowRoom, 0);
            }, true);

        // Room切り替え矢印　右
        L3_ClickEvent.SetOnClickEvent(GO["RoomChangeArrowRight"],
            () =>
            {
                UserData.nowRoom ++;
                Layout_Game.ChangeRoom(UserData.nowRoom, 0);
            }, true);

        // Room切り替え矢印　Back
        L3_ClickEvent.SetOnClickEvent(GO["RoomChangeArrowBack"],
            () =>
            {
                // Back from room 5's main view goes to room 2. From any detail view it reloads the
                // main view of the current room, because detailNumber 0 selects Layout_RoomN.
                if(UserData.nowRoom == 5 && !UserData.IsDetail){
                    UserData.nowRoom = 2;
                    Layout_Game.ChangeRoom(UserData.nowRoom, 0);
                }
                else{
                    Layout_Game.ChangeRoom(UserData.nowRoom, 0);
                }
            }, true);

        // HINTボタン
        L3_ClickEvent.SetOnClickEvent(GO["ButtonHint"],
            () =>
            {
                L3_LayoutController.ChangeLayout("Layout_HintList", false);
                L3_Sound.PlaySEAutoChannel(
                    L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
            }, true);
        
        // テキストボックスを閉じるボタン
        L3_ClickEvent.SetOnClickEvent(GO["TapTextClickTarget"],
            () =>
            {
                GO["TapTextArea"].SetActive(false);
            }, true);

        // アイテム本体ボタン

        L3_ClickEvent.SetOnClickEvent(GO["ItemBase_1"],
            () =>
            {
                // Each handler passes its bag slot number 1 to 5, not an item id.
                Layout_Game.OnClickItemBag(1);
            }, false);

        L3_ClickEvent.SetOnClickEvent(GO["ItemBase_2"],
            () =>
            {
                Layout_Game.OnClickItemBag(2);
            }, false);

        L3_ClickEvent.SetOnClickEvent(GO["ItemBase_3"],
            () =>
            {
                Layout_Game.OnClickItemBag(3);
            }, false);

        L3_ClickEvent.SetOnClickEvent(GO["ItemBase_4"],
            () =>
            {
                Layout_Game.OnClickItemBag(4);
            }, false);

        L3_ClickEvent.SetOnClickEvent(GO["ItemBase_5"],
            () =>
            {
                Layout_Game.OnClickItemBag(5);
            }, false);

        // Runs after the lookups above because SetItemBagImage and SetHintCoinCount read the
        // cached renderers and spriteManager.
        SetRoom();
        SetItemBagImage();
        SetHintCoinCount();
        yield return null;

        AdSetting.ShowBanner();
   }

    /// <summary>
    /// 部屋をセットする
    /// </summary>
    private void SetRoom()
    {
        // The nowPlayng flag marks a started game. The first activation starts in room 1; later
        // ones resume the saved UserData.nowRoom.
        if (!UserData.GetFlag("nowPlayng"))
        {
            UserData.nowRoom = 1;
            UserData.SetFlag("nowPlayng", true);
        }

        // For example, nowRoom 3 loads the prefab Layout_Room3.
        firstRoom = "Layout_Room" + UserData.nowRoom;

        GameObject room = Instantiate(L3_Asset.LoadPrefab(firstRoom));
        room.transform.parent = parent;

        // The text box starts hidden; SetTapText shows it, and tapping TapTextClickTarget hides it
        // again.
        GO["TapTextArea"].gameObject.SetActive(false);
    }

    /// <summary>
    /// Roomを切り替える
    /// </summary>
    public static void ChangeRoom(int roomNumber, int detailNumber)
    {
        // The swap runs inside the blackout callback, so the old view is removed and the new one
        // created while the screen is covered.
        L3_BlackOutController.BlackOut(
            () =>
            {                
                L3_BlackOutController.BlackIn(0f);

                // Destroy is deferred to the end of the frame, so childCount and the indices stay
                // stable during the loop. Open popups and stories under parent are removed as
                // well.
                for (int i = 0; i < parent.childCount; i++)
                {
                    Destroy(parent.GetChild(i).gameObject);
                }

                if (detailNumber == 0)
                {
                    GameObject room = Instantiate(L3_Asset.LoadPrefab("Layout_Room" + roomNumber));
                    room.transform.parent = parent; // 親のtransformを設定、これでヒエラルキーに表示される
                }
                else
                {
                    // For example, roomNumber 1 with detailNumber 3 loads Layout_Room1_Detail3.
                    GameObject room = Instantiate(L3_Asset.LoadPrefab("Layout_Room" + roomNumber + "_Detail" + detailNumber));
                    room.transform.parent = parent; // 親のtransformを設定、これでヒエラルキーに表示される
                }

                // Leaving a view drops the selection; the bag is redrawn only when something was
                // selected.
                if(UserData.selectedItem != 0){
                    UserData.selectedItem = 0;
                    SetItemBagImage();
                }
            }, false);
    }

    /// <summary>
    /// Arrowを設定する
    /// </summary>
    public static void SetArrow()
    {
        // In detail views only Back shows. In main views, room 1 shows Right; rooms 4 and 6 show
        // Left; room 5 shows Right and Back; every other room shows Left and Right.
        if (!UserData.IsDetail)
        {
            if (UserData.nowRoom == 1)
            { // 1部屋目(デフォルト)
                GO["RoomChangeArrowLeft"].gameObject.SetActive(false);
                GO["RoomChangeArrowRight"].gameObject.SetActive(true);
                GO["RoomChangeArrowBack"].gameObject.SetActive(false);
            }
            else if (UserData.nowRoom == 4 || UserData.nowRoom == 6)
            {
                GO["RoomChangeArrowLeft"].gameObject.SetActive(true);
                GO["RoomChangeArrowRight"].gameObject.SetActive(false);
                GO["RoomChangeArrowBack"].gameObject.SetActive(false);
            }
            else if (UserData.nowRoom == 5)
            {
                GO["RoomChangeArrowLeft"].gameObject.SetActive(false);
                GO["RoomChangeArrowRight"].gameObject.SetActive(true);
                GO["RoomChangeArrowBack"].gameObject.SetActive(true);
            }
            else
            { // それ以外
                GO["RoomChangeArrowLeft"].gameObject.SetActive(true);
                GO["RoomChangeArrowRight"].gameObject.SetActive(true);
                GO["RoomChangeArrowBack"].gameObject.SetActive(false);
            }
        }
        else
        {
            GO["RoomChangeArrowLeft"].gameObject.SetActive(false);
            GO["RoomChangeArrowRight"].gameObject.SetActive(false);
            GO["RoomChangeArrowBack"].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// アイテムを入手する
    /// </summary>
    /// <param name="itemNumber">アイテムの番号</param>
    public static void GetItem(int itemNumber){
        // Set even when the bag is full and nothing gets stored.
        popItemNumber = itemNumber;

        // Takes the first empty slot; for example, slots [3, 0, 9, 0, 0] receive the new item in
        // slot 2. With no empty slot the loop ends without storing, showing or redrawing anything,
        // which is why callers check ItemMax first.
        for (int n = 1; n <= 5; n++)
        {
            if (UserData.GetItemNumber(n) == 0) {
                UserData.SetItemNumber(n, itemNumber);
                OpenPopup(itemNumber); // 入手ポップアップを表示
                SetItemBagImage();
                // ItemMax is set once all five slots hold a non-zero id; UseItem clears it again.
                if (System.Array.TrueForAll(new int[] { 1, 2, 3, 4, 5 }, i => UserData.GetItemNumber(i) != 0)) // 空きがなくなった
                {
                    UserData.SetFlag("ItemMax", true);
                }
                break;
            }
        }
    }

    /// <summary>
    /// アイテム使用
    /// </summary>
    public static void UseItem(){
        if(UserData.selectedItem == 0){
            return;
        }

        for (int n = 1; n <= 5; n++)
        {
            // Only the first slot holding the selected id is emptied.
            if (UserData.selectedItem == UserData.GetItemNumber(n))
            {
                UserData.SetItemNumber(n, 0);
                break;
            }
        }

        // ItemMax is cleared after the search whether or not a slot matched.
        UserData.SetFlag("ItemMax", false);
        UserData.selectedItem = 0;
        SetItemBagImage();      
    }

    /// <summary>
    /// アイテムの画像を初期化
    /// </summary>
    private static void SetItemBagImage(){
        for (int n = 1; n <= 5; n++)
        {
            // Slot n uses the objects Item_n and ItemSelect_n, and an item with id k shows the
            // sprite named Item_k.
            if (UserData.GetItemNumber(n) == 0)
            {
                GO["Item_" + n].SetActive(false);
                GO["ItemSelect_" + n].SetActive(false);
            }
            else
            {
                GO["Item_" + n].GetComponent<SpriteRenderer>().sprite = spriteManager.GetSprite("Item_" + UserData.GetItemNumber(n));
                GO["Item_" + n].SetActive(true);
                // The selection frame follows the item id, so it appears on every slot whose id
                // equals selectedItem.
                if (UserData.GetItemNumber(n) == UserData.selectedItem)
                {
                    GO["ItemSelect_" + n].SetActive(true);
                }
                else
                {
                    GO["ItemSelect_" + n].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// アイテムを選択
    /// </summary>
    /// <param name="number"></param>
    private static void OnClickItemBag(int number)
    {
        // Tapping an empty slot changes nothing.
        if (UserData.GetItemNumber(number) == 0)
        {
            return;
        }

        // A second tap on the selected item opens its popup and description, while tapping another
        // item only selects it. For example, with item 9 selected, tapping 9's slot shows its
        // text, and tapping 11's slot selects 11.
        if (UserData.GetItemNumber(number) == UserData.selectedItem)
        {
            popItemNumber = UserData.selectedItem;
            OpenPopup(popItemNumber);
            SetTapText(itemExpressions[popItemNumber], itemText[popItemNumber]);
        }
        else
        {
            UserData.selectedItem = UserData.GetItemNumber(number);
        }

        SetItemBagImage();

    }

    /// <summary>
    /// アイテムの入手画面をだす
    /// </summary>
    /// <param name="itemNumber"></param>
    public static void OpenPopup(int itemNumber){
        GameObject popup = Instantiate(L3_Asset.LoadPrefab("Popup_GetItem"));
        // Parented under the Room transform, so a room change destroys an open popup.
        popup.transform.parent = parent;
    }

    /// <summary>
    /// ストーリーを表示
    /// </summary>
    /// <param name="storyNumber"></param>
    public static void OpenStory(int storyNumber)
    {
        // The story number is passed through a static field of Layout_Story and assigned before
        // the prefab is instantiated.
        Layout_Story.storyNumber = storyNumber;
        GameObject popup = Instantiate(L3_Asset.LoadPrefab("Layout_Story"));
        popup.transform.parent = parent;
    }

    /// <summary>
    /// タップしたときのセリフを表示する
    /// </summary>
    /// <param name="expression">表情</param>
    /// <param name="text">テキスト</param>
    public static void SetTapText(string expression, string text){
        tapTM.text = text;
        // The expression is placed between a fixed prefix and the _mini suffix to pick the
        // character sprite.
        characterSR.sprite = L3_Asset.Load("Sakura_" + expression + "_mini", typeof(Sprite)) as Sprite;
        GO["TapTextArea"].SetActive(true);
    }

    /// <summary>
    /// チュートリアル
    /// </summary>
    public static void SetTutorial()
    {
        GameObject popup = Instantiate(L3_Asset.LoadPrefab("Popup_Tutorial"));
        popup.transform.parent = parent;
        // Once set, OnActiveLayout stops opening story 1 on later activations.
        UserData.SetFlag("isTutorial", true);
    }

    /// <summary>
    /// ヒントコイン表示・入手確認
    /// </summary>
    public static void SetHintCoinCount(){
        // With fewer than 10 coins the tens digit is hidden; only the ones digit sprite is
        // assigned below.
        if(UserData.GetHintCoin() < 10){
            GO["NumberW_10"].SetActive(false);
        }

        // For example, 3 coins select the sprite NumberW_3.
        coinCountNumber1SR.sprite = spriteManager.GetSprite("NumberW_" + UserData.GetHintCoin());

        // For example, with coinMax 5 and 2 completions the remaining counter shows Number_3.
        remainingNumberSR.sprite = spriteManager.GetSprite("Number_" + (coinMax - UserData.GetComplete()));

        if (UserData.GetFlag("isHintCoinComplete"))
        {
            GO["HintCompBefore"].SetActive(false);
            GO["HintCompAfter"].SetActive(true);
        }
        else
        {
            // The completion popup appears once. Reaching coinMax sets isHintCoinComplete, and
            // later calls take the branch above, which only swaps the before and after objects.
            if (UserData.GetComplete() == coinMax)
            {
                UserData.SetFlag("isHintCoinComplete", true);
                GameObject popup = Instantiate(L3_Asset.LoadPrefab("Popup_HintCoinComplete"));
                popup.transform.parent = parent;
                GO["HintCompBefore"].SetActive(false);
                GO["HintCompAfter"].SetActive(true);
            }
        }
    }
}
