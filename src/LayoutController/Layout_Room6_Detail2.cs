/*
 * Runs a four-panel puzzle that checks itself after every tap. Each panel steps through 1 to 5,
 * and the values 5, 4, 2, 3 set Question2Clear and unlock a drawer. A tap on the closed drawer
 * then sets DrawerOpen, which ChangeImagesByFlag turns into hiding the closed drawer object and
 * showing the open one. Wrong values are kept rather than reset, so the player keeps turning
 * panels until they match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room6_Detail2 : L3_LayoutController
{
	SpriteRenderer panel1;
	SpriteRenderer panel2;
	SpriteRenderer panel3;
	SpriteRenderer panel4;
	/// <summary>
	/// Slot 0 is unused; slots 1 to 4 hold 1 to 5, which names the sprite directly.
	/// </summary>
	int[] panel = { 0, 1, 1, 1, 1 }; //0はから　1~5まで

	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout()
	{
		Debug.Log("hoge__" + UserData.GetFlag("Question2Clear"));
		UserData.IsDetail = true;
		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(gameObject);
		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["Panel_1"], () => { ClickPanel(1); }, true);
		L3_ClickEvent.SetOnClickEvent(roomGO["Panel_2"], () => { ClickPanel(2); }, true);
		L3_ClickEvent.SetOnClickEvent(roomGO["Panel_3"], () => { ClickPanel(3); }, true);
		L3_ClickEvent.SetOnClickEvent(roomGO["Panel_4"], () => { ClickPanel(4); }, true);

		L3_ClickEvent.SetOnClickEvent(roomGO["DrawerClose"], () => { DrawerOpen(); }, false);
		L3_ClickEvent.SetOnClickEvent(roomGO["JewelPurple"], () => { Item5Get(); }, false);

		// Resetting the flag on entry shows the drawer closed each time the view opens, so opening
		// it again needs one more tap.
		if (UserData.GetFlag("DrawerOpen")) { UserData.SetFlag("DrawerOpen", false); }

		SetQuestion();
		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag()
    {
		if (UserData.GetFlag("DrawerOpen")) { roomGO["DrawerClose"].SetActive(false); roomGO["DrawerOpen"].SetActive(true); }
		if (UserData.GetFlag("Item5Get")) { roomGO["JewelPurple"].SetActive(false); }
	}

	void DrawerOpen()
    {
		// Taps on the closed drawer do nothing until the puzzle is solved.
		if (!UserData.GetFlag("Question2Clear")) { return; }
		UserData.SetFlag("DrawerOpen", true);
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("slide_door", typeof(AudioClip)) as AudioClip, 0.7f);
		ChangeImagesByFlag();
    }

	void Item5Get()
    {
		if (UserData.GetFlag("ItemMax")) { Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです"); return; }
		Layout_Game.GetItem(5);
		UserData.SetFlag("Item5Get", true);
		Layout_Game.SetTapText("warai", "ここに大事に入れておいたんでした！");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);
		ChangeImagesByFlag();
    }

	void SetQuestion()
	{
		panel1 = roomGO["Panel_1"].GetComponent<SpriteRenderer>();
		panel2 = roomGO["Panel_2"].GetComponent<SpriteRenderer>();
		panel3 = roomGO["Panel_3"].GetComponent<SpriteRenderer>();
		panel4 = roomGO["Panel_4"].GetComponent<SpriteRenderer>();

		if (!UserData.GetFlag("Question2Clear"))
        {
			panel = new int[]
			{
			0,
			1,
			1,
			1,
			1
			};
		}
		else
        {
			// After clearing, the solved values are shown, and ClickPanel ignores taps, so they
			// never change.
			panel = new int[]
			{
			0,
			5,
			4,
			2,
			3
			};
		}
		// All four panels share one sprite prefix, so a given value shows the same face on any
		// panel.
		panel1.sprite = L3_Asset.Load("Room6_Detail2_Panel_" + panel[1], typeof(Sprite)) as Sprite;
		panel2.sprite = L3_Asset.Load("Room6_Detail2_Panel_" + panel[2], typeof(Sprite)) as Sprite;
		panel3.sprite = L3_Asset.Load("Room6_Detail2_Panel_" + panel[3], typeof(Sprite)) as Sprite;
		panel4.sprite = L3_Asset.Load("Room6_Detail2_Panel_" + panel[4], typeof(Sprite)) as Sprite;
	}

	void ClickPanel(int panelNumber)
	{
		if (UserData.GetFlag("Question2Clear")) { return; } //クリアした場合はクリック受け付けを切る

		panel[panelNumber]++;
		// E.g. a panel at 5 becomes 6 and wraps to 1; from the starting 1, four taps reach 5.
		if (panel[panelNumber] > 5) { panel[panelNumber] = 1; }


		if (panelNumber == 1)
		{
			panel1.sprite = L3_Asset.Load("Room6_Detail2_Panel_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		else if (panelNumber == 2)
		{
			panel2.sprite = L3_Asset.Load("Room6_Detail2_Panel_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		else if (panelNumber == 3)
		{
			panel3.sprite = L3_Asset.Load("Room6_Detail2_Panel_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}
		else if (panelNumber == 4)
		{
			panel4.sprite = L3_Asset.Load("Room6_Detail2_Panel_" + panel[panelNumber], typeof(Sprite)) as Sprite;
		}

		// The check runs on every tap, so there is no confirm button, and the tap sound in the
		// miss branch serves as the click feedback.
		AnswerCheck();
	}

	void AnswerCheck()
    {
		if (panel[1] == 5 && panel[2] == 4 && panel[3] == 2 && panel[4] == 3)
		{
			UserData.SetFlag("Question2Clear", true);
			Layout_Game.SetTapText("hohoemi", "解けました！");

			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("answer", typeof(AudioClip)) as AudioClip, 0.7f);
			ChangeImagesByFlag();
		}
		else
        {
			L3_Sound.PlaySEAutoChannel(L3_Asset.Load("button_tap", typeof(AudioClip)) as AudioClip, 0.7f);
		}
	}
}
