/*
 * Handles the shelf close-up. Either question-box image leads to close-up 4, a hint coin can be
 * collected, and two objects show lines. ChangeImagesByFlag hides the coin after GetHintCoin_4 and
 * switches to the solved box after Question4Clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room5_Detail3 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["QuestBox_1"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 4);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["QuestBox_2"], () => {
			Layout_Game.ChangeRoom(UserData.nowRoom, 4);
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["HintCoin"], () => {
			GetHintCoin();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["Object_1"], () => {
			Layout_Game.SetTapText("warai", "えへへ～、深津さんにもらったクマさんです♪");
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["Object_3"], () => {
			Layout_Game.SetTapText("niga", "ここの本棚も漫画ばっかりです");
		});

		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag() {
		
		if(UserData.GetFlag("GetHintCoin_4")) {
			roomGO["HintCoin"].SetActive(false);
		}
		
		//問題完
		if(UserData.GetFlag("Question4Clear")) {

			roomGO["QuestBox_1"].SetActive(false);
			roomGO["QuestBox_2"].SetActive(true);
		}
	}

	void GetHintCoin() {

		UserData.CountUpHintCoin();
		Layout_Game.SetHintCoinCount();
		Layout_Game.SetTapText("warai", "ヒントコインを入手しました");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("hintcoin", typeof(AudioClip)) as AudioClip, 0.7f);
		// This flag is what hides the coin, now and on later activations, so its deactivated
		// object cannot be tapped again. It is separate from GetHintCoin_3 used in the TV
		// close-up.
		UserData.SetFlag("GetHintCoin_4", true);

		ChangeImagesByFlag();
	}

}
