/*
 * Runs the wooden box close-up. Clicking the closed box uses item 15 to open it, and clicking the
 * blue jewel inside grants item 7 unless the inventory is full. On activation and after each
 * change, what is shown is re-derived from the Item15Use and Item7Get flags, so reopening the view
 * restores the opened state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room3_Detail2 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["WoodBoxClose"], () => {
			Item15Use();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["JewelBlue"], () => {
			Item7Get();
		});

		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag() {

		//Item15使用後
		if(UserData.GetFlag("Item15Use")) {

			roomGO["WoodBoxClose"].SetActive(false);
			roomGO["WoodBoxOpen"].SetActive(true);
		}

		//4-2 箱を開けて宝石入手
		if(UserData.GetFlag("Item7Get")) {

			roomGO["JewelBlue"].SetActive(false);
		}
	}

	void Item15Use() {
		
		// Only the currently selected item is checked. Any other selection, or none, just shows
		// the screwed-shut line and changes nothing.
		if(UserData.selectedItem == 15) {

			Layout_Game.UseItem();
			UserData.SetFlag("Item15Use", true);
			Layout_Game.SetTapText("hohoemi", "よいしょ、よいしょ");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("nail", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();

		} else {

			Layout_Game.SetTapText("komari", "う～ん、ネジが留まってます");
		}
	}

	void Item7Get() {
		
		//アイテム所持数が上限になった場合
		if(UserData.GetFlag("ItemMax")) {

			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");

		} else {

			Layout_Game.GetItem(7);
			UserData.SetFlag("Item7Get", true);
			Layout_Game.SetTapText("warai", "ここにしまっておいたんでした♪");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);

			ChangeImagesByFlag();
		}
	}
}
