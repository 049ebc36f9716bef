/*
 * Drives one close-up view. On activation it rebuilds the shared lookup of GameObjects by name for
 * this layout, wires the click handlers, and matches what is shown to the saved flags. Tapping the
 * crystal, or the ClickText overlay, either spends item 9 to crack it and reveal a jewel, or steps
 * through a two-line hint. The jewel then grants item 3. ChangeImagesByFlag runs again after every
 * flag change, so the scene keeps matching UserData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room3_Detail1 : L3_LayoutController {

	/// <summary>
	/// After activation this points to the same dictionary as Layout_Game.roomGO. The indexer
	/// throws KeyNotFoundException if a child name is missing.
	/// </summary>
	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();
	/// <summary>
	/// Hint step counter for Item9Use. It is reset to 0 on each activation so the hint starts over.
	/// </summary>
	public static int textCount = 0;

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		// Layout_Game.roomGO is replaced with an empty dictionary before GetAllGameObject runs,
		// then assigned to the local roomGO. Lookups below therefore see only what that call
		// collects.
		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["WoodBoxBase"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 2);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["Crystal_1"], () => {
			Item9Use();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["JewelLightBlue"], () => {
			Item3Get();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["ClickText"], () => {
			Item9Use();
		});

		// Hidden until the first hint line appears. While it is shown, it also routes to Item9Use,
		// so tapping it advances the hint.
		roomGO["ClickText"].SetActive(false);

		textCount = 0;
		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag() {

		//Item9使用後
		if(UserData.GetFlag("Item9Use")) {

			roomGO["Crystal_1"].SetActive(false);
			roomGO["Crystal_2"].SetActive(true);
			roomGO["JewelLightBlue"].SetActive(true);
		}

		//Item3取得後
		if(UserData.GetFlag("Item3Get")) {

			roomGO["JewelLightBlue"].SetActive(false);
		}

		//Item15使用後
		if(UserData.GetFlag("Item15Use")) {

			roomGO["WoodBoxClose"].SetActive(false);
			roomGO["WoodBoxOpen"].SetActive(true);
		}

		//Item7も取得済み
		if(UserData.GetFlag("Item7Get")) {

			roomGO["JewelBlue"].SetActive(false);
		}
	}

	void Item9Use() {

		if(UserData.selectedItem == 9) {

			Layout_Game.UseItem();
			UserData.SetFlag("Item9Use", true);
			Layout_Game.SetTapText("ikari", "そいや！");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("strike", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();
		} else {

			// This branch runs when item 9 is not selected. Tap 1 shows the first line and the
			// overlay. Tap 2 shows the second line, hides the overlay and resets the counter to 0,
			// so the lines cycle 1, 2, 1, 2.
			textCount++;
			if(textCount == 1) {
				Layout_Game.SetTapText("niga", "水晶の中に宝石が…何故？");
				roomGO["ClickText"].SetActive(true);
			} else if(textCount == 2) {
				Layout_Game.SetTapText("ikari", "割るしかないです！何か道具は…");
				roomGO["ClickText"].SetActive(false);
				textCount = 0;
			}
		}
	}

	void Item3Get() {

		//アイテム所持数が上限になった場合
		if(UserData.GetFlag("ItemMax")) {

			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");

		} else {

			// When the inventory is full, nothing is granted and the jewel stays clickable.
			// Otherwise item 3 is added, its flag is set, and the refresh hides the jewel.
			Layout_Game.GetItem(3);
			UserData.SetFlag("Item3Get", true);
			Layout_Game.SetTapText("warai", "ちょっと大胆な方法でしたが、ゲットしました～♪");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);

			ChangeImagesByFlag();
		}
	}

}
