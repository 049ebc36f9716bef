/*
 * Keeps at most one loading overlay under the layout root: View creates it and Hide destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ローディング用コントローラ
/// </summary>
public class Layout_Loading : L3_LayoutController {

  private static GameObject GO;

  public static void View() {
    // Calling View again while the overlay exists does nothing.
    if(GO != null) {
      return;
    }
    GO = GameObject.Instantiate(L3_Asset.LoadPrefab("Layout_Loading"));
    GO.transform.parent = L3_LayoutRoot.layoutRootObject.transform;
  }

  public static void Hide() {
    if(GO == null) {
      return;
    }
    Destroy(GO);
  }

  public override IEnumerator OnActiveLayout() {
    yield return null;
  }

}
