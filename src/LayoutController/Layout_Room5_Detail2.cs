/*
 * Runs the cushion close-up. Using item 12 on the closed cushion opens it and exposes a yellow
 * jewel, and tapping the jewel grants item 4 if there is room. Both handlers end with
 * ChangeImagesByFlag, which swaps the cushion images and decides whether the jewel shows from
 * Item12Use and Item4Get.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room5_Detail2 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		// Only the closed cushion gets a handler. After opening, CushionBigClose is deactivated,
		// so it stops receiving taps.
		L3_ClickEvent.SetOnClickEvent(roomGO["CushionBigClose"], () => {
			Item12Use();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["JewelYellow"], () => {
			Item4Get();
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
			if(!UserData.GetFlag("Item4Get")) {
				roomGO["JewelYellow"].SetActive(true);
			} else {
				roomGO["JewelYellow"].SetActive(false);
			}
		}
	}

	void Item12Use() {

		if(UserData.selectedItem == 12) {

			Layout_Game.UseItem();
			UserData.SetFlag("Item12Use", true);
			Layout_Game.SetTapText("warai", "これで開けちゃいます♪");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("zipper", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();

		} else {

			Layout_Game.SetTapText("komari", "おや、フックが取れてますね");
		}
	}

	void Item4Get() {

		//アイテム所持数が上限になった場合
		if(UserData.GetFlag("ItemMax")) {

			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");

		} else {

			// Reached only when there is inventory space. The refresh hides the jewel once the
			// flag is set.
			Layout_Game.GetItem(4);
			UserData.SetFlag("Item4Get", true);
			Layout_Game.SetTapText("warai", "何かゴツゴツするな～と思ってたんですよね");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();
		}
	}
}
