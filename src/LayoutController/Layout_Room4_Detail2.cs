/*
 * Shows a static close-up whose only interaction is a comment on the pattern at its bottom.
 * ChangeImagesByFlag is empty, so no flag changes this view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room4_Detail2 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["Room4_Detail2_Bottom"], () => {
			Layout_Game.SetTapText("komari", "この模様、なんだっけ？");
		});

		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag() {

	}

}
