/*
 * Controls a main room view, with IsDetail false, linking to close-ups 1, 3 and 5 and to the exit
 * door. The door moves through three flag-driven states: no knob, knob fitted by using item 16,
 * then opened by tapping again. After that, the open door leads to story 3. ChangeImagesByFlag
 * mirrors progress made in the close-ups (the umbrella taken, the box opened and its DVD), so
 * returning here shows the current state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room4 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = false;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		L3_ClickEvent.SetOnClickEvent(roomGO["UmbrellaStand"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 1);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["ShoseBox"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 3);
		});

		// Both box images lead to close-up 5, so it does not matter which of the two
		// ChangeImagesByFlag has left active.
		L3_ClickEvent.SetOnClickEvent(roomGO["BoxClose"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 5);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["BoxOpen"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 5);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["DoorClose"], () => {
			Item16Use();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["DoorOpen"], () => {
			EscapeRoom();
		});

		yield return null;
	}

	void ChangeImagesByFlag() {

		//傘取得
		if(UserData.GetFlag("Item8Get")) {

			roomGO["Umbrella"].SetActive(false);
		}

		//Item13使用後
		if(UserData.GetFlag("Item13Use")) {

			roomGO["BoxClose"].SetActive(false);
			roomGO["BoxOpen"].SetActive(true);
			if(!UserData.GetFlag("Item14Get")) {
				roomGO["DVD"].SetActive(true);
			} else {
				roomGO["DVD"].SetActive(false);
			}
		}

		//ドアノブON
		if(UserData.GetFlag("Item16Use")) {
			roomGO["DoorKnob"].SetActive(true);
		}

		//ドア開けた
		if(UserData.GetFlag("EscapeDoor")) {
			roomGO["DoorClose"].SetActive(false);
			roomGO["DoorOpen"].SetActive(true);
		}
	}

	//ドアノブ使用
	void Item16Use() {

		// A tap with item 16 selected fits the knob. Without the Item16Use flag, a tap only shows
		// a complaint. Once the flag is set and item 16 is not the selection, the tap opens the
		// door.
		if(UserData.selectedItem == 16) {

			Layout_Game.UseItem();
			UserData.SetFlag("Item16Use", true);
			Layout_Game.SetTapText("warai", "やっと…やっと出られます～！！");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("mono_in", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();

		} else if(!UserData.GetFlag("Item16Use")) {

			Layout_Game.SetTapText("naki", "ドアノブがないので出られません…");

		} else {

			DoorOpen();
		}
	}

	//ドアが開いた演出
	void DoorOpen() {

		UserData.SetFlag("EscapeDoor", true);
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("big_door", typeof(AudioClip)) as AudioClip, 0.7f);
		ChangeImagesByFlag();
	}

	//奥のドアに入ったのでエンディングへ
	void EscapeRoom() {

		// Reached only through the DoorOpen object, which ChangeImagesByFlag shows after
		// EscapeDoor is set.
		Layout_Game.OpenStory(3);
	}
}
