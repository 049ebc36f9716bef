/*
 * Lists the 13 hints six per page across three pages, sliding old rows out and new rows in
 * whenever an arrow changes the page. Each row is cloned from a hidden template and labelled with
 * its hint number. Its click handler stores that number in the static sendNumber, then opens the
 * coin popup or moves to Layout_Hint. The enableMove flag blocks arrow presses until the slide-in
 * finishes, so page changes cannot overlap. Activation rebuilds the shared Layout_Game.roomGO map
 * and shows the banner one frame after setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ヒントリスト用コントローラ
/// </summary>
public class Layout_HintList : L3_LayoutController {

  public static SpriteManager spriteManager;
  private Animator boardYure;
  /// <summary>
  /// False while rows are animating in; the arrow handlers return early until it is set back to
  /// true.
  /// </summary>
  private bool enableMove;
  /// <summary>
  /// Hint number of the row being built. It is shared by every SetList iteration, so SetClickEvent
  /// receives a copy of it for each row.
  /// </summary>
  private int count;
  private GameObject listBase;
  private GameObject particleTest;
  private Transform listParent;
  private SpriteRenderer coinCountNumber1SR;
  private SpriteRenderer coinCountNumber10SR;
  private SpriteRenderer remainingNumberSR;


  private static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();
  /// <summary>
  /// Hint number tapped in the list, read by Layout_Hint and Layout_HintMore to choose their
  /// sprites; it is 0 until a row is tapped.
  /// </summary>
  public static int sendNumber = 0;

  /// <summary>
  /// Total number of hints; SetList stops adding rows once a slot's number passes it.
  /// </summary>
  private int hintCount = 13;
  private int page = 1;
  /// <summary>
  /// Vertical row spacing: slot i sits at y = 340 - 100*(i-1), so slots 1 to 6 run from 340 down to
  /// -160.
  /// </summary>
  private int listHeight = 100;

  public override IEnumerator OnActiveLayout() {
    Layout_Game.roomGO = new Dictionary<string, GameObject>();
    Layout_Game.GetAllGameObject(gameObject);
    GO = Layout_Game.roomGO;

    coinCountNumber1SR = GO["NumberW_1"].GetComponent<SpriteRenderer>();
    coinCountNumber10SR = GO["NumberW_10"].GetComponent<SpriteRenderer>();
    remainingNumberSR = GO["RemainingNumber"].GetComponent<SpriteRenderer>();
    spriteManager = (L3_Asset.Load("GameSprite_SpriteManager", typeof(GameObject)) as GameObject).GetComponent<SpriteManager>();


    L3_ClickEvent.SetOnClickEvent(GO["ButtonBack"], () => {
      L3_LayoutController.ChangeLayout("Layout_Game");
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(GO["ButtonFeature"], () => {
      Application.OpenURL(URL.GetHomePageURL());
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(GO["ButtonEscape"], () => {
      Application.OpenURL(URL.GetHomePageEscapeURL());
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(GO["ChangeArrowLeft"], () => {
      if(!enableMove) {
        return;
      }
      // page changes before SetImage, which reads it to set the arrows and the row numbers.
      // SetImage hides the left arrow on page 1 and the right arrow on page 3.
      page--;
      SetImage(-1);
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(GO["ChangeArrowRight"], () => {
      if(!enableMove) {
        return;
      }
      page++;
      // Direction 1 places new rows at x = 1000 and sends old rows toward x = -1000; direction -1
      // mirrors both.
      SetImage(1);
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(GO["ButtonHintOpen"], () => {
      if(GentlmanStone.stoneCount != 0) {
        return;
      }

      AllHintOpen();
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });


    SetHintCoinCount();
    DisplayHintList();

    yield return null;
    AdSetting.ShowBanner();
  }

  void DisplayHintList() {
    listBase = GO["ListBase"];
    // The template stays inactive; each clone is activated by its own slide animation.
    listBase.SetActive(false);
    particleTest = GO["PartycleTest"];
    listParent = GO["ListParent"].transform;

    // The first draw uses direction 1 and the current page, which is 1 on a new instance, showing
    // hints 1 to 6.
    SetImage(1);

    boardYure = GO["HintBoard"].GetComponent<Animator>();
  }

  void SetImage(int directionType) {
    if(page == 1) {
      GO["ChangeArrowLeft"].SetActive(false);
      GO["ChangeArrowRight"].SetActive(true);
    }
    else if(page == 2) {
      GO["ChangeArrowLeft"].SetActive(true);
      GO["ChangeArrowRight"].SetActive(true);
    }
    else if(page == 3) {
      GO["ChangeArrowLeft"].SetActive(true);
      GO["ChangeArrowRight"].SetActive(false);
    }

    // Owning a stone marks every hint and extra hint open before the rows read those flags.
    if(GentlmanStone.stoneCount >= 1) {
      for(int i = 1; i <= 13; i++) {
        UserData.SetFlag("HintOpen_" + i, true);
        UserData.SetFlag("MoreHintOpen_" + i, true);
      }
    }


    // Old rows are animated out and destroyed, while the rows for the current page are added under
    // the same parent.
    DeleteList(directionType);
    SetList(directionType);
  }

  void SetList(int directionType) {
    // Locks the arrows until the sixth row's last callback or the early-exit wait task unlocks
    // them.
    enableMove = false;

    for(int i = 1; i <= 6; i++) {
      int i_copy = i;

      // Each row's delay grows with its slot as i/13 + 0.1; for example, slot 1 gets about 0.18
      // and slot 6 about 0.56.
      float time = i_copy / 13f + 0.1f;
      // Global hint number for this slot; for example, page 3 slot 1 is (3-1)*6+1 = 13.
      count = ((page - 1) * 6) + i_copy;

      // On page 3, slot 2 gives 14, one past hintCount, so only hint 13 is built. The sixth row's
      // unlocking callback never exists there, so a one-second wait task sets enableMove instead.
      if(count == hintCount + 1) {
        AddWaitTask(
            "SetList",
            1.0f,
            null,
            () => { enableMove = true; });

        return;
      }

      GameObject listObject = GameObject.Instantiate(listBase);
      listObject.name = "List_" + count;
      listObject.transform.parent = listParent;
      listObject.transform.localScale = new Vector3(1,1,1);
      // The row starts beside the view at x = direction*1000, at its slot's y position.
      listObject.transform.localPosition = new Vector3((directionType * 1000), 340 - (listHeight * (i_copy - 1)), listObject.transform.localPosition.z);
      listObject.transform.Find("ListText").GetComponent<SpriteRenderer>().sprite = L3_Asset.Load("Hint_ListText_" + count, typeof(Sprite)) as Sprite;

      // An opened hint hides the coin icon on its row.
      if(UserData.GetFlag("HintOpen_" + count)) {
        listObject.transform.Find("ListCoin").gameObject.SetActive(false);
      }

      SetClickEvent(count, listObject);

      float start = (directionType * 1000);

      AddAnimationTask(
          "SetList" + i_copy,
          0.5f,
          time,
          0,
          start,
          1,
          L3_Easing.QuinticOut,
    () => { },
    () => { listObject.gameObject.SetActive(true); },
    (float o) => {
        // Only x is animated; y stays at the slot position on every update.
        listObject.transform.localPosition = new Vector3(o, 340 - (listHeight * (i_copy - 1)), listObject.transform.localPosition.z);
    },
    () => { if(i_copy == 6) enableMove = true; }
      );
    }
  }

  void DeleteList(int directionType) {
    // Any children under listParent are the previous page's rows; when there are none, as on the
    // first draw, nothing is animated.
    int maxCount = listParent.childCount;
    int cnt = 1;

    if(maxCount != 0) {
      foreach(Transform TF in listParent) {
        // Old rows leave with a staggered delay of cnt/13 toward x = -direction*1000, and each is
        // destroyed in its last callback.
        float time = cnt / 13f;

        AddAnimationTask(
            "DeleteList" + TF,
            0.5f,
            time,
            0,
            1,
            -1 * directionType * 1000,
            L3_Easing.QuinticOut,
            () => { },
      () => { },
      (float o) => {
        TF.transform.localPosition = new Vector3(o, TF.transform.localPosition.y, TF.transform.localPosition.z);
      },
      () => { Destroy(TF.gameObject); }
        );

        cnt++;
      }
    }
  }

  void SetClickEvent(int count, GameObject listObject) {
    // count here is this method's parameter, so each row's handler keeps its own hint number
    // rather than the changing field.
    L3_ClickEvent.SetOnClickEvent(listObject.transform.Find("Base"), () => {
      L3_Sound.PlaySE(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 3, 1);
      OnClick_HintList(count);
    });
  }

  private void OnClick_HintList(int listNumber) {
    // Stored before either branch, so Layout_Hint reads the tapped number.
    sendNumber = listNumber;

    if(!UserData.GetFlag("HintOpen_" + listNumber)) {
      OpenPopup();
    }
    else {
      L3_LayoutController.ChangeLayout("Layout_Hint");
    }

  }

  private void OpenPopup() {
    GameObject uiObject = GameObject.Instantiate(L3_Asset.LoadPrefab("Popup_UseHintCoin"));
    uiObject.transform.parent = gameObject.transform;

    // Same prefab as the one Layout_Hint opens, but with type "hint".
    Popup_UseHintCoin.type = "hint";
  }

  private void SetHintCoinCount() {
    if(UserData.GetHintCoin() < 10) {
      GO["NumberW_10"].SetActive(false);
    }

    coinCountNumber1SR.sprite = spriteManager.GetSprite("NumberW_" + UserData.GetHintCoin());

    // The remaining count is coinMax minus GetComplete(), the same formula the other hint layouts
    // use.
    remainingNumberSR.sprite = spriteManager.GetSprite("Number_" + (Layout_Game.coinMax - UserData.GetComplete()));

    if(UserData.GetFlag("isHintCoinComplete")) {
      GO["HintCompBefore"].SetActive(false);
      GO["HintCompAfter"].SetActive(true);
    }
  }

  void AllHintOpen() {
    GameObject uiObject = GameObject.Instantiate(L3_Asset.LoadPrefab("Popup_AllHintOpen"));
    uiObject.transform.parent = transform;
  }

  public static void HintListUpdate() {
    // Hides the coin icon on every row currently under ListParent. It returns when the list was
    // never built or has been destroyed.
    if(!GO.ContainsKey("ListParent") || GO["ListParent"] == null) { return; }
    foreach(Transform TF_Parent in GO["ListParent"].transform) {
      TF_Parent.Find("ListCoin").gameObject.SetActive(false);
    }
  }

}
