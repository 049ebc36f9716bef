/*
 * Sets up the room's main view: the desk leads to detail view 1 and either quest box to detail
 * view 3 of the current room, the shelf only shows a line of text, and the pliers are hidden once
 * Item13Get is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room6 : L3_LayoutController
{
	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout()
	{
		// The detail views of this room set this true; this view sets it false.
		UserData.IsDetail = false;
		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(gameObject);
		roomGO = Layout_Game.roomGO;
		
		L3_ClickEvent.SetOnClickEvent(roomGO["Desk"], () => { Layout_Game.ChangeRoom(UserData.nowRoom, 1); }, false);
		L3_ClickEvent.SetOnClickEvent(roomGO["QuestBox_1"], () => { Layout_Game.ChangeRoom(UserData.nowRoom, 3); }, false);
		L3_ClickEvent.SetOnClickEvent(roomGO["QuestBox_2"], () => { Layout_Game.ChangeRoom(UserData.nowRoom, 3); }, false);
		L3_ClickEvent.SetOnClickEvent(roomGO["Shelf"], () => { Layout_Game.SetTapText("niga", "参考書とかは一応ここに置いてます～…"); }, false);

		ChangeImagesByFlag();

		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag()
    {
		if (UserData.GetFlag("Item13Get")) { roomGO["Pliers"].SetActive(false); }
	}
}
