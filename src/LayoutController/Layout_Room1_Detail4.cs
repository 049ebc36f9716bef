/*
 * Runs a detail view whose shelf base switches to layout 5 of the current room through
 * Layout_Game.ChangeRoom. ChangeImagesByFlag is empty, so no flag changes what is shown here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Layout_Room1_Detail4 : L3_LayoutController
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
			
		//右下の棚台
		L3_ClickEvent.SetOnClickEvent(roomGO["ShelfBase"], () =>
		{
			// Stays within UserData.nowRoom and changes only the layout index.
			Layout_Game.ChangeRoom(UserData.nowRoom, 5);
		});
		
		
		ChangeImagesByFlag();
		Layout_Game.SetArrow(); //レイアウト遷移するための矢印の作成(部屋により画像が切り替わる)
		// ---部屋固有の処理はここまで---------------

		yield return null;
	}
	
	
	void ChangeImagesByFlag()
	{		
	}
	
	
}
