/*
 * Handles a close-up with a photo stand that leads to close-up 4 and a flower that only shows a
 * line. The Hook is hidden once the Item12Get flag, set in close-up 4, is present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room4_Detail3 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["PhotoStand"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 4);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["Flower"], () => {
			//花瓶のクリックイベント
			Layout_Game.SetTapText("hohoemi", "きれいな花です～");
		});

		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag() {

		if(UserData.GetFlag("Item12Get")) {
			roomGO["Hook"].SetActive(false);
		}
	}
}
