/*
 * Handles the bed close-up: the bed leads to close-up 2 and the carpet shows a line. Its refresh
 * repeats the cushion and yellow jewel logic from the main room, so the same state appears at each
 * zoom level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room5_Detail1 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["Bed"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 2);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["Carpet"], () => {
			Layout_Game.SetTapText("niga", "もうヤダ～、お昼寝したいです～");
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
			// Same rule as in Layout_Room5 and Layout_Room5_Detail2: the jewel is shown only until
			// Item4Get is set.
			if(!UserData.GetFlag("Item4Get")) {
				roomGO["JewelYellow"].SetActive(true);
			} else {
				roomGO["JewelYellow"].SetActive(false);
			}
		}
	}
}
