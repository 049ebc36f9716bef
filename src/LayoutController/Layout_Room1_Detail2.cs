/*
 * Sets up a detail view with seven jewel slots, a jewelry box lid and a door knob, all reacting to
 * clicks. OnActiveLayout rebuilds the shared roomGO lookup from this layout's children, resets the
 * box-open flag, registers click handlers and then redraws from saved flags through
 * ChangeImagesByFlag. JewelUse records a placed jewel and updates the count kept in UserData. When
 * that count reaches 7, the completion flag is set and shine objects are queued with AddWaitTask.
 * Every handler ends by calling ChangeImagesByFlag, so the UserData flags decide what is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Layout_Room1_Detail2 : L3_LayoutController
{
	
	/// <summary>
	/// Reused by each jewel animation call and holds only the last Animator fetched.
	/// </summary>
	Animator _anim;
	
	bool onceFlag;
	
	/// <summary>
	/// Static, so it refers to the dictionary filled by the most recent OnActiveLayout; before that
	/// call it is the empty dictionary created here.
	/// </summary>
	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();
	
	public override IEnumerator OnActiveLayout()
	{
		UserData.IsDetail = true;
		
		//ゲーム内で使う Object のリストを一時的にロード
		Layout_Game.roomGO = new Dictionary<string, GameObject>(); //Layout_Game 用のリストの初期化
		// Must run before any roomGO["..."] lookup below, since every key comes from this
		// registration.
		Layout_Game.GetAllGameObject(gameObject); //Find を使わなくて済むように、子オブジェクト全てを登録
		roomGO = Layout_Game.roomGO; //gameObject を短く記述できるように controller 側に登録

		// ---部屋固有の処理はここから-------------
		if(UserData.GetFlag("JewelryBoxOpen"))
		{
			// Resetting here shows the box closed each time the layout is entered, even if it was
			// opened on an earlier visit.
			UserData.SetFlag("JewelryBoxOpen", false);
		}
			
		//宝石入れ
		L3_ClickEvent.SetOnClickEvent(roomGO["JewelryBoxLid"], () =>
		{
			// Until all seven jewels are placed, the lid acts as the jewel slot; after that, a
			// click opens the box.
			if(!UserData.GetFlag("JewelryComplete"))
			{
				JewelUse();
			}
			else
			{
				BoxOpen();
			}
		});
		
		//ドアのノブ
		L3_ClickEvent.SetOnClickEvent(roomGO["DoorKnob"], () =>
		{
			Item16Get();
		});
		
		ChangeImagesByFlag();
		Layout_Game.SetArrow(); //レイアウト遷移するための矢印の作成(部屋により画像が切り替わる)
		// ---部屋固有の処理はここまで---------------
		
		if(UserData.GetSetJewelCount() == 7)
		{
			// On re-entry with all seven jewels set, this restarts the jewel animations and queues
			// the shine objects again without the first-time remark.
			AlignedAction();
		}
		
		yield return null;
	}
		
	
	/// <summary>
	/// Applies changes only for flags that are set, so calling it after every action repeats the
	/// same result. The exception is that every placed jewel restarts its animation at a new random
	/// offset.
	/// </summary>
	void ChangeImagesByFlag()
	{		
		if(UserData.GetFlag("Item1Use"))
		{
			roomGO["Jewel_1"].SetActive(true); //ジュエル1
			JewelShine(1);
		}
		
		if(UserData.GetFlag("Item2Use"))
		{
			roomGO["Jewel_2"].SetActive(true); //ジュエル2
			JewelShine(2);
		}
		
		if(UserData.GetFlag("Item3Use"))
		{
			roomGO["Jewel_3"].SetActive(true); //ジュエル3
			JewelShine(3);
		}
		
		if(UserData.GetFlag("Item4Use"))
		{
			roomGO["Jewel_4"].SetActive(true); //ジュエル4
			JewelShine(4);
		}
		
		if(UserData.GetFlag("Item5Use"))
		{
			roomGO["Jewel_5"].SetActive(true); //ジュエル5
			JewelShine(5);
		}
		
		if(UserData.GetFlag("Item6Use"))
		{
			roomGO["Jewel_6"].SetActive(true); //ジュエル6
			JewelShine(6);
		}
		
		if(UserData.GetFlag("Item7Use"))
		{
			roomGO["Jewel_7"].SetActive(true); //ジュエル7
			JewelShine(7);
		}
		
		if(UserData.GetFlag("JewelryBoxOpen"))
		{
			roomGO["JewelryBoxLid"].SetActive(false); //宝石箱の蓋
		}
		
		if(UserData.GetFlag("Item16Get"))
		{
			roomGO["DoorKnob"].SetActive(false); //ドアノブ
		}
		
	}
	
	/// <summary>
	/// Branches on the selected item id 1–7; each branch marks its ItemNUse flag, consumes the item
	/// and increments the jewel count. Any other selection changes nothing here but still gets the
	/// count-based remark below. Example: with 6 jewels set and item 3 selected, the count becomes
	/// 7, the "special" sound plays instead of "mono_in", and the block at the end sets
	/// JewelryComplete.
	/// </summary>
	void JewelUse()
	{
		if(UserData.selectedItem == 1)
		{
			UserData.SetFlag("Item1Use", true);
			Layout_Game.UseItem();
			UserData.SetJewelCount();
			
			if(UserData.GetSetJewelCount() == 7)
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("special", typeof(AudioClip)) as AudioClip, 0.7f);
			}
			else
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("mono_in", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
			}
		}
		
		else if(UserData.selectedItem == 2)
		{
			UserData.SetFlag("Item2Use", true);
			Layout_Game.UseItem();
			UserData.SetJewelCount();
			if(UserData.GetSetJewelCount() == 7)
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("special", typeof(AudioClip)) as AudioClip, 0.7f);
			}
			else
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("mono_in", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
			}
		}
		
		else if(UserData.selectedItem == 3)
		{
			UserData.SetFlag("Item3Use", true);
			Layout_Game.UseItem();
			UserData.SetJewelCount();
			if(UserData.GetSetJewelCount() == 7)
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("special", typeof(AudioClip)) as AudioClip, 0.7f);
			}
			else
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("mono_in", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
			}
		}
		
		else if(UserData.selectedItem == 4)
		{
			UserData.SetFlag("Item4Use", true);
			Layout_Game.UseItem();
			UserData.SetJewelCount();
			if(UserData.GetSetJewelCount() == 7)
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("special", typeof(AudioClip)) as AudioClip, 0.7f);
			}
			else
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("mono_in", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
			}
		}
		
		else if(UserData.selectedItem == 5)
		{
			UserData.SetFlag("Item5Use", true);
			Layout_Game.UseItem();
			UserData.SetJewelCount();
			if(UserData.GetSetJewelCount() == 7)
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("special", typeof(AudioClip)) as AudioClip, 0.7f);
			}
			else
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("mono_in", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
			}
		}

		else if(UserData.selectedItem == 6)
		{
			UserData.SetFlag("Item6Use", true);
			Layout_Game.UseItem();
			UserData.SetJewelCount();
			if(UserData.GetSetJewelCount() == 7)
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("special", typeof(AudioClip)) as AudioClip, 0.7f);
			}
			else
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("mono_in", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
			}
		}
		
		else if(UserData.selectedItem == 7)
		{
			UserData.SetFlag("Item7Use", true);
			Layout_Game.UseItem();
			UserData.SetJewelCount();
			if(UserData.GetSetJewelCount() == 7)
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("special", typeof(AudioClip)) as AudioClip, 0.7f);
			}
			else
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("mono_in", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
			}
		}
		
		
		// Picks the outcome from the current count: 0, 1–3 or 4–6 each give a different remark,
		// while 7 sets JewelryComplete and starts the shine sequence. With 2 jewels placed, the
		// second branch applies.
		if(UserData.GetSetJewelCount() == 0)
		{
			Layout_Game.SetTapText("naki", "おおう…早く宝石を探し出さなくては"); 
		}
		else if(UserData.GetSetJewelCount() <= 3)
		{
			Layout_Game.SetTapText("niga", "まだまだ先は長いですね"); 
		}
		else if(UserData.GetSetJewelCount() <= 6)
		{
			Layout_Game.SetTapText("warai", "もう少しです♪");
		}
		else if(UserData.GetSetJewelCount() == 7)
		{
			UserData.SetFlag("JewelryComplete", true);
			FirstAlignedAction();
		}
		
		// Redraws so the jewel just placed appears and starts animating.
		ChangeImagesByFlag();
		
		Debug.Log("<color=blue>宝石使用数： " + UserData.GetSetJewelCount() +"</color>");
	}
	
	
	
	/// <summary>
	/// Only reachable after JewelryComplete is set, and the open flag it sets is cleared again on
	/// the next OnActiveLayout.
	/// </summary>
	void BoxOpen()
	{
		UserData.SetFlag("JewelryBoxOpen", true);
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("monooto", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
		ChangeImagesByFlag();
	}
	
	
	/// <summary>
	/// Returns early when the ItemMax flag is set, leaving the knob visible so it can be tried
	/// again later.
	/// </summary>
	void Item16Get()
	{
		if(UserData.GetFlag("ItemMax"))
		{
			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");
			return;
		}
		
		Layout_Game.GetItem(16); //アイテム入手
		UserData.SetFlag("Item16Get", true);
		Layout_Game.SetTapText("hohoemi", "これでおうちから出られます♪");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);
		
		ChangeImagesByFlag();
	}
	
	
	
	/// <summary>
	/// Queues one task per shine object 1–7 under the "AlignedAction" key with zero wait. When i
	/// reaches 8 it shows the final remark and returns, so eight iterations produce seven tasks.
	/// i_copy gives each delegate its own value rather than the shared loop variable.
	/// </summary>
	void FirstAlignedAction()
	{

		for(int i = 1; i <= 8; i++)
		{
			int i_copy = i;

			if(i_copy == 8)
			{
				Layout_Game.SetTapText("warai", "やった～！遂に私はやりました！");
				return;
			}
			
			System.Action task = delegate
			{ 
				roomGO["JewelShine_" + i_copy].SetActive(true); 
			};
			
			AddWaitTask("AlignedAction", 0f, null, task);
			
		}	
	}
	
	
	/// <summary>
	/// Restarts all seven jewel animations at random offsets, then queues the same seven shine
	/// tasks as FirstAlignedAction but without the remark.
	/// </summary>
	void AlignedAction()
	{
		for(int i = 1; i <= 7; i++)
		{
			_anim = roomGO["Jewel_" + i].GetComponent<Animator>();
			// The random normalized start time between 0 and 10 keeps the jewels from animating in
			// step.
			_anim.Play("JewelMaido",0,Random.Range(0.0f,10.0f));
		}
		
		for(int i = 1; i <= 7; i++)
		{
			int i_copy = i;
			
			System.Action task = delegate
			{
				roomGO["JewelShine_" + i_copy].SetActive(true);
			};
			
			AddWaitTask("AlignedAction", 0f, null, task);
		}	
	}
	
	
	void JewelShineAll()
	{
		for(int i = 1; i <= 7; i++)
		{
			if(roomGO["Jewel_" + i].activeSelf)
			{
				JewelShine(i);
			}
		}
	}
	
	/// <summary>
	/// Builds the key "Jewel_N" from the number, so jewelNumber must be 1–7 for the lookup to find
	/// an object.
	/// </summary>
	void JewelShine(int jewelNumber)
	{
		Debug.Log("とおた" + jewelNumber);
		_anim = roomGO["Jewel_" + jewelNumber].GetComponent<Animator>();
		_anim.Play("JewelMaido",0,Random.Range(0.0f,10.0f));
	}

	
}
