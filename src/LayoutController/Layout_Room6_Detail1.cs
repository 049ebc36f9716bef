/*
 * Handles a drawer detail view holding a hint coin and the pliers. Each is collected by a tap,
 * recorded in a UserData flag and then hidden by ChangeImagesByFlag, while the closed lower drawer
 * leads to detail view 2 of the current room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Layout_Room6_Detail1 : L3_LayoutController
{
	static Dictionary<string, GameObject> roomGO = new Dictionary<string, GameObject>();

	public override IEnumerator OnActiveLayout()
	{
		UserData.IsDetail = true;
		Layout_Game.roomGO = new Dictionary<string, GameObject>();
		Layout_Game.GetAllGameObject(gameObject);
		roomGO = Layout_Game.roomGO;

		L3_ClickEvent.SetOnClickEvent(roomGO["DrawerUnderClose"], () => { Layout_Game.ChangeRoom(UserData.nowRoom, 2); }, false);
		L3_ClickEvent.SetOnClickEvent(roomGO["HintCoin"], () => { GetHintCoin(); }, false);
		L3_ClickEvent.SetOnClickEvent(roomGO["Pliers"], () => { Item13Get(); }, false);
		L3_ClickEvent.SetOnClickEvent(roomGO["Book"], () => { Layout_Game.SetTapText("ikari", "今は宿題どころじゃありません！"); }, false);

		ChangeImagesByFlag();
		Layout_Game.SetArrow();

		yield return null;
	}

	void ChangeImagesByFlag()
    {
		if (UserData.GetFlag("GetHintCoin_5")) { roomGO["HintCoin"].SetActive(false); }
		if (UserData.GetFlag("Item13Get")) { roomGO["Pliers"].SetActive(false); }
	}

	void GetHintCoin()
    {
		// Nothing here checks GetHintCoin_5; only hiding the coin below stops repeat taps.
		UserData.CountUpHintCoin();
		Layout_Game.SetHintCoinCount();

		Layout_Game.SetTapText("warai", "ヒントコインを入手しました");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("hintcoin", typeof(AudioClip)) as AudioClip, 0.7f);
		UserData.SetFlag("GetHintCoin_5", true);
		ChangeImagesByFlag();
	}

	void Item13Get()
    {
		// A full inventory leaves the pliers in place and Item13Get unset, so Room6 keeps showing
		// them too.
		if (UserData.GetFlag("ItemMax")) { Layout_Game.SetTapText("naki", "アイテムがいっぱいみたいです"); return; }
		Layout_Game.GetItem(13);
		UserData.SetFlag("Item13Get", true);
		Layout_Game.SetTapText("warai", "おお、ペンチです！ここにありましたか～");
		L3_Sound.PlaySEAutoChannel(L3_Asset.Load("item_get", typeof(AudioClip)) as AudioClip, 0.7f);
		ChangeImagesByFlag();
	}
}
