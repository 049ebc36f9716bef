/*
 * Handles the wired box close-up. Using item 13 on the wire opens the box, which exposes a DVD
 * that grants item 14. Both open-state images depend on the Item13Use flag. The DVD also depends
 * on Item14Get, so it appears only between opening the box and picking the DVD up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room4_Detail5 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["WireClose"], () => {
			Item13Use();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["DVD"], () => {
			Item14Get();
		});

		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag() {

		//Item13使用後
		if(UserData.GetFlag("Item13Use")) {

			roomGO["WireClose"].SetActive(false);
			roomGO["BoxClose"].SetActive(false);
			roomGO["WireOpen"].SetActive(true);
			roomGO["BoxOpen"].SetActive(true);
			// The DVD is set explicitly in both branches, so it is shown after opening and hidden
			// after pickup whatever the scene's default state is.
			if(!UserData.GetFlag("Item14Get")) {
				roomGO["DVD"].SetActive(true);
			} else {
				roomGO["DVD"].SetActive(false);
			}
		}
	}

	void Item13Use() {

		if(UserData.selectedItem == 13) {

			Layout_Game.UseItem();
			UserData.SetFlag("Item13Use", true);
			Layout_Game.SetTapText("warai", "パチン、パチンっと♪");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("penchi", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();

		} else {

			Layout_Game.SetTapText("naki", "針金でぐるぐる巻きにされてます～…");
		}
	}

	void Item14Get() {

		// When the inventory is full nothing changes, and the DVD stays for another try.
		if(UserData.GetFlag("ItemMax")) {

			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");

		} else {
			Layout_Game.GetItem(14);
			UserData.SetFlag("Item14Get", true);
			Layout_Game.SetTapText("odoroki", "DVDソフトが入ってました！");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();
		}
	}

}
