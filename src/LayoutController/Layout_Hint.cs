/*
 * Shows one hint page and wires its buttons; the hint is picked by the number Layout_HintList
 * stored in sendNumber. On activation it rebuilds the shared Layout_Game.roomGO name-to-object map
 * from this layout's children and keeps that map in GO. Every later lookup uses that map,
 * including the static HintUpdate that Popup_AllHintOpen calls. The More Hint button opens the
 * coin popup or moves to Layout_HintMore, depending on a saved flag. After wiring, it fills in the
 * coin counter, waits one frame and shows the banner ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ヒント用コントローラ
/// </summary>
public class Layout_Hint : L3_LayoutController {

  public static SpriteManager spriteManager;
  private SpriteRenderer coinCountNumber1SR;
  private SpriteRenderer coinCountNumber10SR;
  private SpriteRenderer remainingNumberSR;

  /// <summary>
  /// Static so that HintUpdate can reach it without an instance. It starts empty and is replaced by
  /// the map built in each OnActiveLayout.
  /// </summary>
  private static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();

  public override IEnumerator OnActiveLayout() {
    Layout_Game.roomGO = new Dictionary<string, GameObject>();
    Layout_Game.GetAllGameObject(gameObject);
    GO = Layout_Game.roomGO;

    coinCountNumber1SR = GO["NumberW_1"].GetComponent<SpriteRenderer>();
    coinCountNumber10SR = GO["NumberW_10"].GetComponent<SpriteRenderer>();
    remainingNumberSR = GO["RemainingNumber"].GetComponent<SpriteRenderer>();
    spriteManager = (L3_Asset.Load("GameSprite_SpriteManager", typeof(GameObject)) as GameObject).GetComponent<SpriteManager>();

    // Owning one or more stones marks both hint levels open for all 13 hints, so the saved flags
    // catch up with the purchase each time this page opens.
    if(GentlmanStone.stoneCount >= 1) {
      for(int i = 1; i <= 13; i++) {
        UserData.SetFlag("HintOpen_" + i, true);
        UserData.SetFlag("MoreHintOpen_" + i, true);
      }
    }

    // Hides the More Hint coin marker when the extra hint for this number is already open.
    if(UserData.GetFlag("MoreHintOpen_" + Layout_HintList.sendNumber)) {
      GO["Hint_MoreCoin"].gameObject.SetActive(false);
    }

    // Sprite names are built from sendNumber; for example, 5 loads Hint_HintTitleText_5 and
    // Hint_HintText_5.
    GO["HintTitleText"].GetComponent<SpriteRenderer>().sprite = L3_Asset.Load("Hint_HintTitleText_" + Layout_HintList.sendNumber, typeof(Sprite)) as Sprite;
    GO["HintText"].GetComponent<SpriteRenderer>().sprite = L3_Asset.Load("Hint_HintText_" + Layout_HintList.sendNumber, typeof(Sprite)) as Sprite;


    L3_ClickEvent.SetOnClickEvent(GO["ButtonBack"], () => {
      L3_LayoutController.ChangeLayout("Layout_HintList");
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(GO["ButtonBackToHintList"], () => {
      L3_LayoutController.ChangeLayout("Layout_HintList");
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(GO["ButtonMoreHint"], () => {
      OnClick_Hint();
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

    // Reacts only while no stone is owned; AllHintOpen checks the same condition again before
    // creating the popup.
    L3_ClickEvent.SetOnClickEvent(GO["ButtonHintOpen"], () => {
      if(GentlmanStone.stoneCount != 0) {
        return;
      }

      AllHintOpen();
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    SetHintCoinCount();
    yield return null;
    AdSetting.ShowBanner();
  }

  void OnClick_Hint() {
    // A closed extra hint opens the coin popup instead of changing layout.
    if(!UserData.GetFlag("MoreHintOpen_" + Layout_HintList.sendNumber)) {
      OpenPopup();
    }
    else {
      L3_LayoutController.ChangeLayout("Layout_HintMore");
    }
  }

  private void OpenPopup() {
    GameObject uiObject = GameObject.Instantiate(L3_Asset.LoadPrefab("Popup_UseHintCoin"));
    uiObject.transform.parent = gameObject.transform;

    // The static type is set to "more" after the popup is created, while Layout_HintList sets
    // "hint" on the same prefab.
    Popup_UseHintCoin.type = "more";
  }

  private void SetHintCoinCount() {
    // Below 10 coins the tens-digit object is hidden. The ones-digit sprite name is built from the
    // whole coin count; for example, 7 coins gives NumberW_7.
    if(UserData.GetHintCoin() < 10) {
      GO["NumberW_10"].SetActive(false);
    }

    coinCountNumber1SR.sprite = spriteManager.GetSprite("NumberW_" + UserData.GetHintCoin());

    // The remaining count is coinMax minus GetComplete(); for example, 20 and 15 give the sprite
    // Number_5.
    remainingNumberSR.sprite = spriteManager.GetSprite("Number_" + (Layout_Game.coinMax - UserData.GetComplete()));

    if(UserData.GetFlag("isHintCoinComplete")) {
      GO["HintCompBefore"].SetActive(false);
      GO["HintCompAfter"].SetActive(true);
    }
  }

  void AllHintOpen() {

    if(GentlmanStone.stoneCount >= 1) {
      return;
    }

    GameObject uiObject = GameObject.Instantiate(L3_Asset.LoadPrefab("Popup_AllHintOpen"));
    uiObject.transform.parent = transform;
  }

  public static void HintUpdate() {
    // The key check and Unity's destroyed-object null test let this return quietly when the hint
    // page is not built or has been destroyed.
    if(!GO.ContainsKey("Hint_MoreCoin") || GO["Hint_MoreCoin"] == null) { return; }
    GO["Hint_MoreCoin"].gameObject.SetActive(false);
  }

}
