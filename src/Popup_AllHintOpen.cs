/*
 * Popup offering to open all 13 hints and extra hints with one purchase. Yes buys through
 * GentlmanStone; the success callback sets every hint flag and refreshes the list rows and the
 * hint page through their static update methods. Every button closes the popup with an out
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///全ヒント解放時のポップアップ用コントローラ
/// </summary>
public class Popup_AllHintOpen : L3_LayoutController {

  void Hide() {
    GetComponent<Animator>().Play("Popup_out");
    // Destruction waits 0.4 so that the Popup_out animation can play.
    GetComponent<L3_LayoutController>().AddWaitTask(
        "wait",
        0.4f,
        () => { },
        () => { Destroy(gameObject); });
  }

  public override IEnumerator OnActiveLayout() {

    L3_ClickEvent.SetOnClickEvent(Find("ButtonClose"), () => {
      Hide();
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    L3_ClickEvent.SetOnClickEvent(Find("ButtonYes"), () => {
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);


      if(GentlmanStone.stoneCount != 0) {
        return;
      }

      // Hide is called after BuyStone returns, not from its callbacks.
      GentlmanStone.BuyStone(120, () => {

        for(int i = 1; i <= 13; i++) {
          UserData.SetFlag("HintOpen_" + i, true);
          UserData.SetFlag("MoreHintOpen_" + i, true);
        }

        Layout_HintList.HintListUpdate();
        Layout_Hint.HintUpdate();
      }, () => { });

      Hide();
    });

    L3_ClickEvent.SetOnClickEvent(Find("ButtonNo"), () => {
      Hide();
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });


    yield return null;
  }
}
