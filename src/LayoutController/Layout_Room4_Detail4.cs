/*
 * Runs the photo-stand close-up. The hook grants item 12 when there is inventory space, and the
 * photo stand only shows a line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room4_Detail4 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["Hook"], () => {
			Item12Get();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["PhotoStand"], () => {
			Layout_Game.SetTapText("warai", "お気に入りの写真です♪");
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

	void Item12Get() {

		// A full inventory leaves the hook visible and the flag unset, so the player can come back
		// after freeing space. Otherwise item 12 is added and the refresh hides the hook.
		if(UserData.GetFlag("ItemMax")) {

			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");

		} else {

			Layout_Game.GetItem(12);
			UserData.SetFlag("Item12Get", true);
			Layout_Game.SetTapText("odoroki", "こんな所にフックがありました！");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();
		}
	}
}
