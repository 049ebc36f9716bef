/*
 * Shows a single maintenance popup with caller-supplied text under the layout root, and its only
 * button returns to Layout_Title. View ignores calls while a popup exists, and Hide plays the out
 * animation before destroying it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// メンテナンス時に出現するポップアップ用コントローラ
/// </summary>
public class Popup_Maintenance : L3_LayoutController {

  private static GameObject GO;

  public static void View(string body) {
    if (GO != null) {
      return;
    }
    GO = GameObject.Instantiate(L3_Asset.LoadPrefab("Popup_Maintenance"));
    GO.transform.parent = L3_LayoutRoot.layoutRootObject.transform;
    // The message is written to the new instance's Text child right after creation.
    GO.GetComponent<Popup_Maintenance>().Find("Text").GetComponent<TextMesh>().text = body;
  }

  public static void Hide() {
    if (GO == null) {
      return;
    }
    GO.GetComponent<Animator>().Play("Popup_out");
    // Destroy waits 0.4 so that the Popup_out animation can play.
    GO.GetComponent<L3_LayoutController>().AddWaitTask(
        "wait",
        0.4f,
        () => { },
        () => { Destroy(GO); });
  }

  public override IEnumerator OnActiveLayout() {
    L3_ClickEvent.SetOnClickEvent(Find("buttun_backtitle"), () => {
      ChangeLayout("Layout_Title");
    });
    yield return null;
  }
}
