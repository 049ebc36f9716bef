/*
 * Asks whether to start over. Yes deletes all stored preferences, logs in again through the title
 * layout, then closes. No or the backdrop only close the popup.
 */
using UnityEngine;
using System.Collections;

// ゲーム起動確認ポップアップ
public class Popup_StartConf : L3_LayoutController
{
	private void Hide()
	{
		this.GetComponent<Animator>().Play("Popup_out");
		// The object is destroyed after the 0.4-second wait so that the out animation plays first.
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
				// Login is called only after every stored preference has been deleted.
				L3_PlayerPrefs.DeleteAll();
				Layout_Title.Login();
				Hide();
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
			});
		
		L3_ClickEvent.SetOnClickEvent(Find("ButtonNo"), delegate
			{
				Hide();
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
			});

		yield return null;
	}
}
