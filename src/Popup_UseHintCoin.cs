/*
 * Confirms spending one hint coin. The static type, set before the popup opens, picks the flow.
 * For "hint" or "more", Yes checks the coin count, sets an open flag keyed by
 * Layout_HintList.sendNumber, spends one coin and moves to the matching hint layout. With zero
 * coins, this popup is swapped for the not-enough-coin popup.
 */
using UnityEngine;
using System.Collections;

// ヒントコイン使用確認ポップアップ
public class Popup_UseHintCoin : L3_LayoutController
{
	/// <summary>
	/// Any value other than "hint" or "more" makes the Yes button only play its sound.
	/// </summary>
	public static string type;

	private void Hide()
	{
		this.GetComponent<Animator> ().Play ("Popup_out");
		this.GetComponent<L3_LayoutController>().AddWaitTask("wait", 0.4f, delegate
			{
			}, delegate
			{
				GameObject.Destroy(this.gameObject);
            });
	}

	public override IEnumerator OnActiveLayout()
	{
		L3_ClickEvent.SetOnClickEvent(Find("BackAlpha"), delegate
			{
				Hide();
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
			});
		
		L3_ClickEvent.SetOnClickEvent(Find("ButtonYes"), delegate
			{
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
				// For "hint" with sendNumber 3 the flag written is HintOpen_3, while "more" writes
				// MoreHintOpen_3.
				if(type == "hint")
				{
					if(UserData.GetHintCoin() == 0)
					{
						// ヒントコイン不足ポップアップを表示
						NotEnoughHintCoin();
						// Returning here leaves the coin count and flags unchanged.
						return;
					}
					// ヒント開放フラグを立てる
					UserData.SetFlag("HintOpen_" + Layout_HintList.sendNumber, true);
					// ヒントコインを一枚消費
					UserData.CountDownHintCoin(1);
					// ヒントページに移動
					ChangeLayout("Layout_Hint");
				}
				else if(type == "more")
				{
					if(UserData.GetHintCoin() == 0)
					{
						// ヒントコイン不足ポップアップを表示
						NotEnoughHintCoin();
						return;
					}
					// ヒント開放フラグを立てる
					UserData.SetFlag("MoreHintOpen_" + Layout_HintList.sendNumber, true);
					// ヒントコインを一枚消費
					UserData.CountDownHintCoin(1);
					// ヒントページに移動
					ChangeLayout("Layout_HintMore");
				}
			});
		
		L3_ClickEvent.SetOnClickEvent(Find("ButtonNo"), delegate
			{
				Hide();
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
			});

		yield return null;
	}

	private void NotEnoughHintCoin()
	{
		GameObject GO = GameObject.Instantiate(L3_Asset.LoadPrefab("Popup_NotEnoughHintCoin"));
		// The new popup is placed under this popup's parent, so it appears in the same layout
		// before this popup is destroyed.
		GO.transform.parent = this.transform.parent;

		// このポップアップを消す
		GameObject.Destroy(this.gameObject);
	}
}
