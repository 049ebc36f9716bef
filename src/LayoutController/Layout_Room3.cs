/*
 * Runs a room view with links to layouts 1 and 3 and three pick-ups: a hint coin, a green jewel
 * that can be reached only with item 8, and a handkerchief given as item 10. ChangeImagesByFlag
 * also reacts to flags set elsewhere: Item9Use swaps two crystal objects and reveals a light-blue
 * jewel, Item15Use opens a wooden box, and Item3Get and Item7Get hide jewels. Each handler sets
 * its flag and then redraws, so the flags decide what stays visible on later entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Layout_Room3 : L3_LayoutController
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
		
		roomGO["Handkerchif"].transform.localPosition = new Vector3(-180f, -496f, -2f);

				
		//ウッドラック
		L3_ClickEvent.SetOnClickEvent(roomGO["WoodRack"], () =>
		{
			Layout_Game.ChangeRoom(UserData.nowRoom, 1);
		});
		
		
		//TVStand
		L3_ClickEvent.SetOnClickEvent(roomGO["TVStand"], () =>
		{
			Layout_Game.ChangeRoom(UserData.nowRoom, 3);
		});
		
		//ヒントコイン
		L3_ClickEvent.SetOnClickEvent(roomGO["HintCoin"], () =>
		{
			GetHintCoin();
		});
		
		//Jewel_Green
		L3_ClickEvent.SetOnClickEvent(roomGO["JewelGreen"], () =>
		{
			Item8Use();
		});
		
		//ハンカチ
		L3_ClickEvent.SetOnClickEvent(roomGO["Handkerchif"], () =>
		{
			Item10Get();
		});
		
		//本棚
		L3_ClickEvent.SetOnClickEvent(roomGO["Bookshelf"], () =>
		{
			Layout_Game.SetTapText("niga", "掃除とか探し物をしてるとつい漫画が読みたくなっちゃいますね");
		});
		
		ChangeImagesByFlag();
		Layout_Game.SetArrow(); //レイアウト遷移するための矢印の作成(部屋により画像が切り替わる)
		// ---部屋固有の処理はここまで---------------

		yield return null;
	}
	
	
	void ChangeImagesByFlag()
	{		
		if(UserData.GetFlag("GetHintCoin_2"))
		{
			roomGO["HintCoin"].SetActive(false);
		}
		
		if(UserData.GetFlag("Item2Get"))
		{
			roomGO["JewelGreen"].SetActive(false);
		}
		
		if(UserData.GetFlag("Item9Use"))
		{
			roomGO["Crystal_1"].SetActive(false);
			roomGO["Crystal_2"].SetActive(true);
			roomGO["JewelLightBlue"].SetActive(true);
			
		}
		
		// Checked after Item9Use, so a light-blue jewel already taken stays hidden even though the
		// crystal step shows it again.
		if(UserData.GetFlag("Item3Get"))
		{
			roomGO["JewelLightBlue"].SetActive(false);
		}
		
		if(UserData.GetFlag("Item10Get"))
		{
			roomGO["Handkerchif"].SetActive(false);
		}
		
		if(UserData.GetFlag("Item15Use"))
		{
			roomGO["WoodBoxClose"].SetActive(false);
			roomGO["WoodBoxOpen"].SetActive(true);
		}
		
		if(UserData.GetFlag("Item7Get"))
		{
			roomGO["JewelBlue"].SetActive(false);
		}

	}
	
	/// <summary>
	/// Increments the stored coin count and refreshes its on-screen value, then sets GetHintCoin_2
	/// so the coin object is hidden on this and later visits.
	/// </summary>
	void GetHintCoin()
	{
		UserData.CountUpHintCoin();
		Layout_Game.SetHintCoinCount();
		Layout_Game.SetTapText("warai", "ヒントコインを入手しました");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("hintcoin", typeof(AudioClip)) as AudioClip, 0.7f);
		UserData.SetFlag("GetHintCoin_2", true);
		ChangeImagesByFlag();
	}
	
	
	/// <summary>
	/// With item 8 selected, it consumes item 8, adds item 2 and sets Item2Get, which hides the
	/// green jewel. Any other selection only shows a remark.
	/// </summary>
	void Item8Use()
	{
		if(UserData.selectedItem == 8)
		{
			Layout_Game.UseItem();
			Layout_Game.GetItem(2); //アイテム入手
			
			UserData.SetFlag("Item2Get", true);
			Layout_Game.SetTapText("warai", "やった！取れました～♪");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();
			
		}
		else 
		{
			Layout_Game.SetTapText("komari", "手が届きません～"); 
		}
	}
	
	
	/// <summary>
	/// Returns early when ItemMax is set; otherwise it adds item 10 and sets Item10Get so the
	/// handkerchief is hidden.
	/// </summary>
	void Item10Get()
	{
		if(UserData.GetFlag("ItemMax"))
		{
			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");
			return;
		}
		
		Layout_Game.GetItem(10); //アイテム入手
		UserData.SetFlag("Item10Get", true);
		Layout_Game.SetTapText("warai", "あっ！なくしたと思ってたハンカチです～♪");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
		
		ChangeImagesByFlag();
	}
	
	
}
