/*
 * Handles the umbrella-stand close-up. The umbrella grants item 8, and the stand leads to close-up
 * 2 only after that pickup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room4_Detail1 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		//フラグ取得していないと棚は見れない（アイテム取得より下に階層移動するのを防ぐ）
		if(!UserData.GetFlag("Item8Get")) {
			// Item8Get turns the collider back on during the same visit. On later activations the
			// flag check leaves it enabled.
			roomGO["UmbrellaStand"].GetComponent<BoxCollider>().enabled = false;
		}

		L3_ClickEvent.SetOnClickEvent(roomGO["UmbrellaStand"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 2);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["Umbrella"], () => {
			Item8Get();
		});
		
		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag() {

		//傘取得
		if(UserData.GetFlag("Item8Get")) {
			roomGO["Umbrella"].SetActive(false);
		}

		// Mirrors the main room's knob: it is shown once item 16 has been used there.
		if(UserData.GetFlag("Item16Use")) {
			roomGO["DoorKnob"].SetActive(true);
		}
	}

	//傘取得
	void Item8Get() {

		//アイテム所持数が上限になった場合
		if(UserData.GetFlag("ItemMax")) {

			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");

		} else {
			Layout_Game.GetItem(8);
			UserData.SetFlag("Item8Get", true);
			Layout_Game.SetTapText("warai", "可愛い傘です～");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);

			//フラグが変わったので、更新
			ChangeImagesByFlag();

			//フラグ取得したので階層移動できるように
			roomGO["UmbrellaStand"].GetComponent<BoxCollider>().enabled = true;
		}
	}

}
