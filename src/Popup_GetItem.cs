/*
 * Shows the name and picture of item number Layout_Game.popItemNumber, using Layout_Game's sprite
 * manager, and closes when the backdrop is tapped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテム入手時に出現するポップアップ
/// </summary>
public class Popup_GetItem : L3_LayoutController {

  private SpriteManager spriteManager;

  void Hide() {
    GetComponent<Animator>().Play("Popup_out");
    GetComponent<L3_LayoutController>().AddWaitTask(
        "wait",
        0.4f,
        () => { },
        () => { Destroy(gameObject); });
  }

  public override IEnumerator OnActiveLayout() {

    spriteManager = Layout_Game.spriteManager;

    // For example, item 3 uses the sprites ItemName_3 and ItemGet_3.
    Find("ItemName").GetComponent<SpriteRenderer>().sprite = spriteManager.GetSprite("ItemName_" + Layout_Game.popItemNumber);
    Find("ItemImage").GetComponent<SpriteRenderer>().sprite = spriteManager.GetSprite("ItemGet_" + Layout_Game.popItemNumber);

    L3_ClickEvent.SetOnClickEvent(Find("BackAlpha"), () => {
      Hide();
      Layout_Game.GO["TapTextArea"].SetActive(false);

      // While Item11Get is set and ShowStory2 is not, closing reloads the current room through
      // ChangeRoom with 0.
      if(UserData.GetFlag("Item11Get") && !UserData.GetFlag("ShowStory2")) {
        Layout_Game.ChangeRoom(UserData.nowRoom, 0);
      }

    });

    yield return null;
  }

}
