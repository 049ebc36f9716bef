/*
 * Shows the extra hint for the number in Layout_HintList.sendNumber, using Layout_Hint's title
 * sprite but the Hint_MoreHintText_ text sprite. Activation rebuilds the shared Layout_Game.roomGO
 * map. It then wires the back buttons to the list or to the basic hint, plus the two web links and
 * the all-hints purchase. Finally it sets the coin counter, waits one frame and shows the banner
 * ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 追加ヒント用コントローラ
/// </summary>
public class Layout_HintMore : L3_LayoutController {

  public static SpriteManager spriteManager;

  /// <summary>
  /// Static map of this layout's named objects, replaced on every activation.
  /// </summary>
  private static Dictionary<string, GameObject> GO = new Dictionary<string, GameObject>();
  private SpriteRenderer coinCountNumber1SR;
  private SpriteRenderer coinCountNumber10SR;
  private SpriteRenderer remainingNumberSR;


  public override IEnumerator OnActiveLayout() {
    Layout_Game.roomGO = new Dictionary<string, GameObject>();
    Layout_Game.GetAllGameObject(gameObject);
    GO = Layout_Game.roomGO;

    coinCountNumber1SR = GO["NumberW_1"].GetComponent<SpriteRenderer>();
    coinCountNumber10SR = GO["NumberW_10"].GetComponent<SpriteRenderer>();
    remainingNumberSR = GO["RemainingNumber"].GetComponent<SpriteRenderer>();
    spriteManager = (L3_Asset.Load("GameSprite_SpriteManager", typeof(GameObject)) as GameObject).GetComponent<SpriteManager>();

    GO["HintTitleText"].GetComponent<SpriteRenderer>().sprite = L3_Asset.Load("Hint_HintTitleText_" + Layout_HintList.sendNumber, typeof(Sprite)) as Sprite;
    // For example, sendNumber 4 loads Hint_HintTitleText_4 and Hint_MoreHintText_4.
    GO["HintText"].GetComponent<SpriteRenderer>().sprite = L3_Asset.Load("Hint_MoreHintText_" + Layout_HintList.sendNumber, typeof(Sprite)) as Sprite;

    L3_ClickEvent.SetOnClickEvent(GO["ButtonBack"], () => {
      L3_LayoutController.ChangeLayout("Layout_HintList");
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(GO["ButtonBackToHintList"], () => {
      L3_LayoutController.ChangeLayout("Layout_HintList");
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(GO["ButtonBackToHint"], () => {
      L3_LayoutController.ChangeLayout("Layout_Hint");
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

    // Ignored once a stone is owned; AllHintOpen repeats the check before creating the popup.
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

  private void SetHintCoinCount() {
    // The tens-digit object is hidden below 10 coins, and the ones-digit sprite is named from the
    // whole count.
    if(UserData.GetHintCoin() < 10) {
      GO["NumberW_10"].SetActive(false);
    }

    coinCountNumber1SR.sprite = spriteManager.GetSprite("NumberW_" + UserData.GetHintCoin());

    // The remaining count is coinMax minus GetComplete(); for example, 20 and 18 give Number_2.
    remainingNumberSR.sprite = spriteManager.GetSprite("Number_" + (Layout_Game.coinMax - UserData.GetComplete()));

    // When the saved completion flag is set, the "before" graphic is swapped for the "after"
    // graphic.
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

}
