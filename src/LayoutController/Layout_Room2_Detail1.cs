/*
 * Runs a detail view where the picture opens layout 2 of the current room, the hammer can be taken
 * as item 9, and the plant only shows a remark. Taking the hammer sets Item9Get, which hides it
 * here and also in Layout_Room2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Layout_Room2_Detail1 : L3_LayoutController
{
	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();
	
	public override IEnumerator OnActiveLayout()
	{
		UserData.IsDetail = true;
		
		//ゲーム内で使う Object のリストを一時的にロード
		Layout_Game.roomGO = new Dictionary<string, GameObject>(); //Layout_Game 用のリストの初期化
		Layout_Game.GetAllGameObject(gameObject); //Find を使わなくて済むように、子オブジェクト全てを登録
		roomGO = Layout_Game.roomGO; //gameObject を短く記述できるように controller 側に登録

		// ---部屋固有の処理はここから-------------
			
		//絵画
		L3_ClickEvent.SetOnClickEvent(roomGO["Picture"], () =>
		{
			Layout_Game.ChangeRoom(UserData.nowRoom, 2);
		});
		
		//ハンマー
		L3_ClickEvent.SetOnClickEvent(roomGO["Hammer"], () =>
		{
			Item9Get();
		});
		
		//植物
		L3_ClickEvent.SetOnClickEvent(roomGO["FoliagePlant"], () =>
		{
			Layout_Game.SetTapText("hohoemi", "部屋に緑があるとなんだか落ち着きますよね♪"); 
		});
		
		ChangeImagesByFlag();
		Layout_Game.SetArrow(); //レイアウト遷移するための矢印の作成(部屋により画像が切り替わる)
		// ---部屋固有の処理はここまで---------------

		yield return null;
	}
	
	
	void ChangeImagesByFlag()
	{		
		// Reapplied on every entry so a hammer that was already taken stays hidden.
		if(UserData.GetFlag("Item9Get"))
		{
				roomGO["Hammer"].SetActive(false);
		}
		
	}
	
	
	/// <summary>
	/// Returns early when ItemMax is set, so the hammer stays and can be tried again. Otherwise it
	/// adds item 9 and sets Item9Get before redrawing.
	/// </summary>
	void Item9Get()
	{
		
		if(UserData.GetFlag("ItemMax"))
		{
			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");
			return;
		}
		
		Layout_Game.GetItem(9); //アイテム入手
		UserData.SetFlag("Item9Get", true);
		Layout_Game.SetTapText("odoroki", "おおう！我ながらよく見つけましたね！");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
		
		ChangeImagesByFlag();
	}
}
