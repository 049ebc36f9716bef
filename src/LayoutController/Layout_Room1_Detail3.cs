/*
 * Runs a detail view with two chair-number objects. Using item 10 on the first one sets Item10Use,
 * swaps it for the second and plays a sound; any other click only gives a remark. The swap is
 * redrawn from that flag on every entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Layout_Room1_Detail3 : L3_LayoutController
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
		
		//数字１
		L3_ClickEvent.SetOnClickEvent(Find("ChairNumber_1"), () =>
		{
			Item10Use();
		});
		
		//数字２
		L3_ClickEvent.SetOnClickEvent(Find("ChairNumber_2"), () =>
		{
			Layout_Game.SetTapText("komari", "え～っと、この数字は…"); 
		});
		
		
		ChangeImagesByFlag();
		Layout_Game.SetArrow(); //レイアウト遷移するための矢印の作成(部屋により画像が切り替わる)
		// ---部屋固有の処理はここまで---------------

		yield return null;
	}
	
	
	/// <summary>
	/// Once Item10Use is set, the first number object is hidden and the second one is shown.
	/// </summary>
	void ChangeImagesByFlag()
	{		
		if(UserData.GetFlag("Item10Use"))
		{
			roomGO["ChairNumber_1"].SetActive(false);
			roomGO["ChairNumber_2"].SetActive(true);
		}
		
	}
	
	void Item10Use()
	{
		// The item is consumed only when item 10 is the current selection; any other click just
		// shows a remark and changes no flag.
		if(UserData.selectedItem == 10)
		{
			Layout_Game.UseItem();
			UserData.SetFlag("Item10Use", true);
			Layout_Game.SetTapText("warai", "キュキュっと♪"); 
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("polishing", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();
		}
		else 
		{
			Layout_Game.SetTapText("komari", "ありゃ？汚れてますね");
		}
	}
	
}
