/*
 * Runs a four-digit panel puzzle where each panel click advances its digit 0–9 with wraparound and
 * the OK button checks for 4-2-1-8. A correct answer sets Question1Clear, after which panel
 * clicks, OK clicks and the quest base open the shelf, revealing a key taken as item 11. The panel
 * array and four sprite renderers are shared state filled by SetQuestion, which must run before
 * panels are clicked. The OK button turns grey while pressed through pressButton and Update, and
 * returns to white on click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Layout_Room1_Detail5 : L3_LayoutController
{
	/// <summary>
	/// True between the press and click events of the OK button; while it is true, Update keeps
	/// reapplying the darker color.
	/// </summary>
	bool pressButton = false;
	
	SpriteRenderer panel1;
	SpriteRenderer panel2;
	SpriteRenderer panel3;
	SpriteRenderer panel4;
	
	/// <summary>
	/// Index 0 is unused; indices 1–4 hold the digits shown on Panel1–Panel4.
	/// </summary>
	int[] panel = new int[5];
	
	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();
	
	public override IEnumerator OnActiveLayout()
	{
		UserData.IsDetail = true;
		
		//ゲーム内で使う Object のリストを一時的にロード
		Layout_Game.roomGO = new Dictionary<string, GameObject>(); //Layout_Game 用のリストの初期化
		Layout_Game.GetAllGameObject(gameObject); //Find を使わなくて済むように、子オブジェクト全てを登録
		roomGO = Layout_Game.roomGO; //gameObject を短く記述できるように controller 側に登録

		// ---部屋固有の処理はここから-------------
			
		L3_ClickEvent.SetOnClickEvent(roomGO["Panel1"], () =>
		{
			ClickPanel(1);
		}, true);
		
		L3_ClickEvent.SetOnClickEvent(roomGO["Panel2"], () =>
		{
			ClickPanel(2);
		}, true);
		
		L3_ClickEvent.SetOnClickEvent(roomGO["Panel3"], () =>
		{
			ClickPanel(3);
		}, true);
		
		L3_ClickEvent.SetOnClickEvent(roomGO["Panel4"], () =>
		{
			ClickPanel(4);
		}, true);
		
		//OKボタン
		L3_ClickEvent.SetOnClickEvent(roomGO["ButtonOK"], () =>
		{
			// Clearing pressButton first makes ButtonColorChange restore full white before the
			// answer is checked.
			pressButton = false;
			ButtonColorChange();
			AnswerCheck();
		});
		 
		L3_ClickEvent.SetOnPressEvent(roomGO["ButtonOK"], () =>
		{
			pressButton = true;
			ButtonColorChange();
		});
		
		//棚
		L3_ClickEvent.SetOnClickEvent(roomGO["QuestBase"], () =>
		{
			ShelfOpen();
		});
		
		//鍵
		L3_ClickEvent.SetOnClickEvent(roomGO["Key"], () =>
		{
			Item11Get();
		});
		
		
		if(UserData.GetFlag("ShelfOpen"))
		{
			// Shows the shelf closed on each entry, even after it was opened before.
			UserData.SetFlag("ShelfOpen", false);
		}
		
		// Fills panel1–panel4, which ClickPanel writes to, so it must run before any panel is
		// clicked.
		SetQuestion();
		
		ChangeImagesByFlag();
		Layout_Game.SetArrow(); //レイアウト遷移するための矢印の作成(部屋により画像が切り替わる)
		// ---部屋固有の処理はここまで---------------

		yield return null;
	}
	
	void Update()
	{
		if(pressButton)
		{
			ButtonColorChange();
		}
	}

	
	/// <summary>
	/// Once Question1Clear is set, the OK button is hidden; opening the shelf hides the quest base,
	/// and taking the key hides the key.
	/// </summary>
	void ChangeImagesByFlag()
	{		
		if(UserData.GetFlag("Question1Clear"))
		{
			roomGO["ButtonOK"].SetActive(false);
		}
		
		if(UserData.GetFlag("ShelfOpen"))
		{
			roomGO["QuestBase"].SetActive(false);
		}
		
		if(UserData.GetFlag("Item11Get"))
		{
				roomGO["Key"].SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Returns early when ItemMax is set, leaving the key visible so it can be tried again.
	/// </summary>
	void Item11Get()
	{
		if(UserData.GetFlag("ItemMax"))
		{
			Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです");
			return;
		}
		
		Layout_Game.GetItem(11); //アイテム入手
		UserData.SetFlag("Item11Get", true);
		Layout_Game.SetTapText("niga", "やっと見つけたぁああ～！");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f); //SE再生
		
		ChangeImagesByFlag();
	}
	
	/// <summary>
	/// Does nothing until the puzzle is solved, so clicks on the quest base before that are
	/// ignored.
	/// </summary>
	public void ShelfOpen()
	{
		if(!UserData.GetFlag("Question1Clear"))
		{
			return;
		}
		
		UserData.SetFlag("ShelfOpen", true);
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("small_door", typeof(AudioClip)) as AudioClip, 0.7f);
		ChangeImagesByFlag();
		
	}
	
	/// <summary>
	/// Resets the digits to 0-0-0-0 while unsolved, or to the solution 4-2-1-8 once solved, then
	/// loads the matching number sprites. Because AnswerCheck calls it after a wrong answer, every
	/// failed try clears all four digits.
	/// </summary>
	void SetQuestion()
	{
		panel1 = Find("QuestBase/Panel1/Number").GetComponent<SpriteRenderer>();
		panel2 = Find("QuestBase/Panel2/Number").GetComponent<SpriteRenderer>();
		panel3 = Find("QuestBase/Panel3/Number").GetComponent<SpriteRenderer>();
		panel4 = Find("QuestBase/Panel4/Number").GetComponent<SpriteRenderer>();
		
		
		if(!UserData.GetFlag("Question1Clear"))
		{
			panel = new int[5] {0,0,0,0,0};
		}
		else
		{
			panel = new int[5] {0,4,2,1,8};
		}
		
		panel1.sprite = L3_Asset.Load("Room1_Detail5_Number_" + panel[1], typeof(Sprite)) as Sprite;
		panel2.sprite = L3_Asset.Load("Room1_Detail5_Number_" + panel[2], typeof(Sprite)) as Sprite;
		panel3.sprite = L3_Asset.Load("Room1_Detail5_Number_" + panel[3], typeof(Sprite)) as Sprite;
		panel4.sprite = L3_Asset.Load("Room1_Detail5_Number_" + panel[4], typeof(Sprite)) as Sprite;
	}
	
	
	/// <summary>
	/// After solving, any panel click opens the shelf instead of changing digits. Example: panel 3
	/// showing 9 is clicked, goes to 10, wraps to 0 and shows the sprite for 0.
	/// </summary>
	void ClickPanel(int panelNumber)
	{
		if(UserData.GetFlag("Question1Clear"))
		{
			ShelfOpen();
			return;
		}
		
		panel[panelNumber]++;
		if(panel[panelNumber] > 9)
		{
			panel[panelNumber] = 0;
		}
		
		if(panelNumber == 1)
		{
			panel1.sprite = L3_Asset.Load("Room1_Detail5_Number_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		else if(panelNumber == 2)
		{
			panel2.sprite = L3_Asset.Load("Room1_Detail5_Number_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		else if(panelNumber == 3)
		{
			panel3.sprite = L3_Asset.Load("Room1_Detail5_Number_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		else if(panelNumber == 4)
		{
			panel4.sprite = L3_Asset.Load("Room1_Detail5_Number_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("button_tap", typeof(AudioClip)) as AudioClip, 0.7f);
		
	}
	
	void AnswerCheck()
	{
		if(UserData.GetFlag("Question1Clear"))
		{
			ShelfOpen();
			return;			
		}
		
		// Only the exact sequence 4, 2, 1, 8 in panels 1–4 counts, and on success the panels keep
		// those digits.
		if(panel[1] == 4 && panel[2] == 2 && panel[3] == 1 && panel[4] == 8)
		{
			UserData.SetFlag("Question1Clear", true);
			Layout_Game.SetTapText("warai", "開きました！");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("answer", typeof(AudioClip)) as AudioClip, 0.7f);
		}
		else
		{
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("hazure", typeof(AudioClip)) as AudioClip, 0.7f);
			SetQuestion();
		}
	}
	
	/// <summary>
	/// Sets white when not pressed and 50% grey when pressed; alpha stays at 1 in both cases.
	/// </summary>
	void ButtonColorChange()
	{
		if(!pressButton)
		{
			roomGO["ButtonOK"].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			roomGO["ButtonOK"].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}	
}
