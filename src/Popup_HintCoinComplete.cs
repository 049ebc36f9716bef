/*
 * Tapping the backdrop plays the out animation, destroys the popup after 0.4, hides Layout_Game's
 * TapTextArea and plays the tap sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ヒントコイン所定の数集めた時に出現するポップアップ用コントローラ
/// </summary>

public class Popup_HintCoinComplete : L3_LayoutController {

  void Hide() {
    GetComponent<Animator>().Play("Popup_out");
    GetComponent<L3_LayoutController>().AddWaitTask(
        "wait",
        0.4f,
        () => { },
        () => { Destroy(gameObject); });
  }

  public override IEnumerator OnActiveLayout() {

    L3_ClickEvent.SetOnClickEvent(Find("BackAlpha"), () => {
      Hide();
      Layout_Game.GO["TapTextArea"].SetActive(false);
      L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
    });

    yield return null;
  }

}
