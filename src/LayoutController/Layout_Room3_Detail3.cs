/*
 * Handles the TV close-up: a hint coin pickup, a DVD player that uses item 14, and a TV that plays
 * a short slideshow once that flag is set. SetTV chains one-second waits through AddWaitTask and
 * swaps the TV sprite at each step. It then hides the screen and shows PlayMark.
 * ChangeImagesByFlag hides the hint coin once its flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room3_Detail3 : L3_LayoutController {

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();
	SpriteRenderer TVImageSR;
	/// <summary>
	/// Index of the next slideshow frame, starting at 1. It is an instance field, so it persists
	/// between taps while this object lives.
	/// </summary>
	int TVCount = 1;

	public override IEnumerator OnActiveLayout() {

		UserData.IsDetail = true;

		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(this.gameObject);

		roomGO = Layout_Game.roomGO;
		// Cached once per activation. SetTV swaps this renderer's sprite for each frame.
		TVImageSR = roomGO["TVImage_On"].GetComponent<SpriteRenderer>();

		L3_ClickEvent.SetOnClickEvent(roomGO["HintCoin"], () => {
			GetHintCoin();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["DVDPlayer"], () => {
			Item14Use();
		});

		L3_ClickEvent.SetOnClickEvent(roomGO["TV"], () => {
			if(UserData.GetFlag("Item14Use")) {
				SetTV();
			} else {
				Layout_Game.SetTapText("niga", "もう何もかも放り出してアニメでも観たい気分です…");
			}
		});

		if(UserData.GetFlag("Item14Use")) {
			roomGO["PlayMark"].SetActive(true);
		}

		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag() {

		if(UserData.GetFlag("GetHintCoin_3")) {
			roomGO["HintCoin"].SetActive(false);
		}
	}

	void GetHintCoin() {

		UserData.CountUpHintCoin();
		Layout_Game.SetHintCoinCount();
		Layout_Game.SetTapText("warai", "ヒントコインを入手しました");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("hintcoin", typeof(AudioClip)) as AudioClip, 0.7f);
		// This flag hides the coin on this activation and on later ones. It is separate from
		// GetHintCoin_4, which is used in another close-up.
		UserData.SetFlag("GetHintCoin_3", true);

		ChangeImagesByFlag();
	}

	void Item14Use() {

		if(UserData.selectedItem == 14) {

			Layout_Game.UseItem();
			UserData.SetFlag("Item14Use", true);
			Layout_Game.SetTapText("warai", "何のソフトかな、どきどき～");

			//テレビを映らせる
			ChangeImagesByFlag();
			SetTV();

		} else if(!UserData.GetFlag("Item14Use")) {
			
			Layout_Game.SetTapText("hohoemi", "DVDデッキです～。もっぱらアニメばかり観てますね");
			
		} else {
			
			Layout_Game.SetTapText("hohoemi", "もうソフトを入れたのでいつでも観れますね");
		}
	}

	void SetTV() {

		roomGO["TVImage_On"].SetActive(true);

		AddWaitTask("wait", 1f, () => { }, () => {

			// Trace from TVCount 1: each one-second wait loads frames _1 to _4 in turn, increments
			// the counter and recurses, giving four frames. When the counter reaches 5 it resets
			// to 1, the screen is hidden, PlayMark is shown, and the sprite goes back to frame 1
			// for the next play.
			if(TVCount > 4) {
				TVCount = 1;

				roomGO["TVImage_On"].SetActive(false);
				roomGO["PlayMark"].SetActive(true);
				TVImageSR.sprite = L3_Asset.Load("Room3_Detail3_TVImage_" + TVCount, typeof(Sprite)) as Sprite;
				Layout_Game.SetTapText("hohoemi", "静止画が淡々と流れてなんかシュールでしたね～");

			} else {

				TVImageSR.sprite = L3_Asset.Load("Room3_Detail3_TVImage_" + TVCount, typeof(Sprite)) as Sprite;
				TVCount++;
				SetTV();
			}
		});
	}
}
