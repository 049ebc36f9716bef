/*
 * Controls a main room view linking to close-ups 1 and 3, with a window that only shows a line. It
 * has no item logic of its own. ChangeImagesByFlag shows the opened cushion, the yellow jewel
 * until item 4 is taken, and the solved question box once Question4Clear is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room5 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = false;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["Bed"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 1);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["Shelf"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 3);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["Window"], () => {
			Layout_Game.SetTapText("hohoemi", "ここのお部屋、日当たりがいいんですよね～");
		});

		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag() {

		//Item12使用後
		if(UserData.GetFlag("Item12Use")) {

			roomGO["CushionBigClose"].SetActive(false);
			roomGO["CushionBigOpen"].SetActive(true);
			// The jewel is visible only between opening the cushion and taking item 4.
			if(!UserData.GetFlag("Item4Get")) {
				roomGO["JewelYellow"].SetActive(true);
			} else {
				roomGO["JewelYellow"].SetActive(false);
			}
		}
		
		//問題完
		if(UserData.GetFlag("Question4Clear")) {

			roomGO["QuestBox_1"].SetActive(false);
			roomGO["QuestBox_2"].SetActive(true);
		}
	}

}
