/*
 * Runs a room view with a locked door that needs item 11. A first click with item 11 selected
 * unlocks it, a later click opens it, and the open door leads back to room 5, layout 0. The
 * foliage plant opens layout 1 of this room. ChangeImagesByFlag also hides a Hammer object once
 * Item9Get is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Layout_Room2 : L3_LayoutController
{
	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();
	
	public override IEnumerator OnActiveLayout()
	{
		UserData.IsDetail = false;
		
		//ゲーム内で使う Object のリストを一時的にロード
		Layout_Game.roomGO = new Dictionary<string, GameObject>(); //Layout_Game 用のリストの初期化
		Layout_Game.GetAllGameObject(gameObject); //Find を使わなくて済むように、子オブジェクト全てを登録
		roomGO = Layout_Game.roomGO; //gameObject を短く記述できるように controller 側に登録

		// ---部屋固有の処理はここから-------------
		
		L3_ClickEvent.SetOnClickEvent(roomGO["DoorOpen"], () =>
		{
			// nowRoom is set before ChangeRoom so the call and any later code see room 5.
			UserData.nowRoom = 5;
			Layout_Game.ChangeRoom(UserData.nowRoom, 0); //リビングに戻る
		});
		
		//植物
		L3_ClickEvent.SetOnClickEvent(roomGO["FoliagePlant"], () =>
		{
			Layout_Game.ChangeRoom(UserData.nowRoom, 1);
		});
		
		//DoorClosed
		L3_ClickEvent.SetOnClickEvent(roomGO["DoorClose"], () =>
		{
			// Unlocking and opening take separate clicks: Item11Use sets only Item11Use, and
			// DoorOpen later sets DoorOpen.
			if(!UserData.GetFlag("Item11Use"))
			{
				Item11Use();
			}
			else
			{
				DoorOpen();
			}
		});
		
		ChangeImagesByFlag();
		Layout_Game.SetArrow(); //レイアウト遷移するための矢印の作成(部屋により画像が切り替わる)
		// ---部屋固有の処理はここまで---------------

		yield return null;
	}
	
	
	void ChangeImagesByFlag()
	{		
		if(UserData.GetFlag("Item9Get"))
		{
			roomGO["Hammer"].SetActive(false);
		}
		
		// Swaps the closed door for the open one, whose click handler returns to room 5.
		if(UserData.GetFlag("DoorOpen"))
		{
			roomGO["DoorClose"].SetActive(false);
			roomGO["DoorOpen"].SetActive(true);
		}
		
	}
	
	void Item11Use()
	{
		// The key is consumed only when item 11 is selected; any other click only shows a remark
		// and leaves the door locked.
		if(UserData.selectedItem == 11)
		{
			Layout_Game.UseItem();
			UserData.SetFlag("Item11Use", true);
			Layout_Game.SetTapText("warai", "やっと入れるマイスイートルーム♪");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("key_open", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();
		}
		else
		{
			Layout_Game.SetTapText("niga", "ちょ、ちょっと事情があってここにはまだ入れないですね～…");
		}
		
	}
	
	void DoorOpen()
	{
		UserData.SetFlag("DoorOpen", true);
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("big_door", typeof(AudioClip)) as AudioClip, 0.7f);
		ChangeImagesByFlag();
		
	}

	
	
	
	
}
