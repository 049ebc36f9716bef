/*
 * Runs a three-dial code lock. Each tap on a dial steps it through 0 to 9 and swaps its sprite,
 * and releasing OK checks for 3, 4, 1. A wrong code plays a miss sound and SetQuestion turns every
 * dial back to 0. The right code sets Question3Clear, after which dial taps, OK and the box call
 * BoxOpen, which sets BoxOpen and hides the box. The OK button is darkened from its press callback
 * until its click callback, and Update reapplies the colour while it is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room6_Detail3 : L3_LayoutController
{
	/// <summary>
	/// Set by the OK press callback and cleared by its click callback.
	/// </summary>
	bool pressButton;
	SpriteRenderer panel1;
	SpriteRenderer panel2;
	SpriteRenderer panel3;
	/// <summary>
	/// Slot 0 is unused so dial numbers index directly; slots 1 to 3 hold digits 0 to 9.
	/// </summary>
	int[] panel = { 0, 0, 0, 0 }; //0~9

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout()
	{
		UserData.IsDetail = true;
		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(gameObject);
		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["Panel_1"], () => { ClickPanel(1); }, true);
		L3_ClickEvent.SetOnClickEvent(roomGO["Panel_2"], () => { ClickPanel(2); }, true);
		L3_ClickEvent.SetOnClickEvent(roomGO["Panel_3"], () => { ClickPanel(3); }, true);

		L3_ClickEvent.SetOnClickEvent(roomGO["ButtonOK"], () => { pressButton = false; ButtonColorChange(); AnswerCheck(); }, false);
		L3_ClickEvent.SetOnPressEvent(roomGO["ButtonOK"], () => { pressButton = true; ButtonColorChange(); }, false);
		L3_ClickEvent.SetOnClickEvent(roomGO["QuestBox"], () => { BoxOpen(); }, false);
		L3_ClickEvent.SetOnClickEvent(roomGO["JewelRed"], () => { Item6Get(); }, false);

		// BoxOpen is reset on every entry, so the box appears closed again and needs one more tap
		// after the code is solved.
		if (UserData.GetFlag("BoxOpen")) { UserData.SetFlag("BoxOpen", false); }

		SetQuestion();
		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	private void Update()
    {
		if (pressButton)
        {
			ButtonColorChange();
        }
    }

    void ChangeImagesByFlag()
    {
		if (UserData.GetFlag("BoxOpen")) { roomGO["QuestBox"].SetActive(false); }
		// AnswerCheck sets Question3Clear without calling this, so OK stays visible until BoxOpen
		// or the next entry runs it.
		if (UserData.GetFlag("Question3Clear")) { roomGO["ButtonOK"].SetActive(false); }
		if (UserData.GetFlag("Item6Get")) { roomGO["JewelRed"].SetActive(false); }
	}

	void BoxOpen()
    {
		if (!UserData.GetFlag("Question3Clear")) { return; }
		UserData.SetFlag("BoxOpen", true);
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("monooto", typeof(AudioClip)) as AudioClip, 0.7f);
		ChangeImagesByFlag();
	}

	void Item6Get()
    {
		if (UserData.GetFlag("ItemMax")) { Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです"); return; }
		Layout_Game.GetItem(6);
		UserData.SetFlag("Item6Get", true);
		Layout_Game.SetTapText("warai", "あったあった～！");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);
		ChangeImagesByFlag();
	}

	void SetQuestion()
    {
		panel1 = roomGO["Panel_1"].GetComponent<SpriteRenderer>();
		panel2 = roomGO["Panel_2"].GetComponent<SpriteRenderer>();
		panel3 = roomGO["Panel_3"].GetComponent<SpriteRenderer>();
		
		if (!UserData.GetFlag("Question3Clear"))
        {
			panel = new int[]
			{
			0,
			0,
			0,
			0
			};
		}
		else
        {
			panel = new int[]
			{
			0,
			3,
			4,
			1
			};
		}
		panel1.sprite = L3_Asset.Load("Room6_Detail3_Panel_1_" + panel[1], typeof(Sprite)) as Sprite;
		panel2.sprite = L3_Asset.Load("Room6_Detail3_Panel_2_" + panel[2], typeof(Sprite)) as Sprite;
		panel3.sprite = L3_Asset.Load("Room6_Detail3_Panel_3_" + panel[3], typeof(Sprite)) as Sprite;
	}

	void ClickPanel(int panelNumber)
	{
		if (UserData.GetFlag("Question3Clear"))
		{
			BoxOpen();
			return;
		}

		panel[panelNumber]++;
		// Digits wrap, e.g. 9 becomes 10 and is reset to 0; reaching 3 from 0 takes three taps.
		if (panel[panelNumber] > 9) { panel[panelNumber] = 0; }

		if (panelNumber == 1)
		{
			panel1.sprite = L3_Asset.Load("Room6_Detail3_Panel_1_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		else if (panelNumber == 2)
		{
			panel2.sprite = L3_Asset.Load("Room6_Detail3_Panel_2_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		else if (panelNumber == 3)
		{
			panel3.sprite = L3_Asset.Load("Room6_Detail3_Panel_3_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("button_tap", typeof(AudioClip)) as AudioClip, 0.7f);
	}

	void AnswerCheck()
	{
		// Once the code is solved, OK becomes another way to open the box.
		if (UserData.GetFlag("Question3Clear")) { BoxOpen(); return; }

		if (panel[1] == 3 && panel[2] == 4 && panel[3] == 1)
		{
			UserData.SetFlag("Question3Clear", true);
			Layout_Game.SetTapText("hohoemi", "えへへ、こんなの簡単です～");
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("answer", typeof(AudioClip)) as AudioClip, 0.7f);
		}
		else
		{
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("hazure", typeof(AudioClip)) as AudioClip, 0.7f);
			// Because the flag is still unset, this resets every dial to 0, so a wrong code must
			// be entered again from the start.
			SetQuestion();
		}
	}

	void ButtonColorChange()
	{
		if (!pressButton) { roomGO["ButtonOK"].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1); }
		else { roomGO["ButtonOK"].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1); }
	}
}
