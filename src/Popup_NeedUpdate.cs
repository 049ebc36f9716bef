/*
 * Shows one forced-update popup under the layout root, and its OK button opens the store page.
 * View and Hide share the static GO reference: View does nothing while GO is set, and Hide plays
 * the out animation, then destroys GO after a short wait.
 */
using UnityEngine;
using System.Collections;

// 強制アップデートポップアップ
public class Popup_NeedUpdate : L3_LayoutController
{
	private static GameObject GO;

	// 強制アップデートポップアップ表示
	public static void View()
	{
		// A second View call while a popup exists is ignored, so at most one copy is created.
		if (GO != null)
		{
			return;
		}
		GO = GameObject.Instantiate(L3_Asset.LoadPrefab("Popup_NeedUpdate"));
		GO.transform.parent = L3_LayoutRoot.layoutRootObject.transform;
	}

	// 強制アップデートポップアップ非表示
	public static void Hide()
	{
		L3_Sound.PlaySE(L3_Asset.Load("SE_Tap", typeof(AudioClip)) as AudioClip, L3_Sound.Channel.System01, 1.0f);
		if (GO == null)
		{
			return;
		}
		GO.GetComponent<Animator> ().Play ("Popup_out");
		// Destroy runs only after the 0.4-second wait so that the out animation can finish first.
		GO.GetComponent<L3_LayoutController>().AddWaitTask("wait", 0.4f, delegate
			{
			}, delegate
			{
				GameObject.Destroy(GO);
            });
	}

	public override IEnumerator OnActiveLayout()
	{
		MonoPlatformObject (L3.PlatformMode.Android, Find ("PopupNeedUpdateImage2Android"));
		MonoPlatformObject (L3.PlatformMode.iOS, Find ("PopupNeedUpdateImage2iOS"));
		
		// ストアのURLを開く
		L3_ClickEvent.SetOnClickEvent (Find ("PopupButtonOK"), delegate
		{
				L3_Sound.PlaySE(L3_Asset.Load("SE_Tap", typeof(AudioClip)) as AudioClip, L3_Sound.Channel.System01, 1.0f);
				// The OK button opens the store but never hides the popup, so it stays on screen.
				Application.OpenURL(URL.GetStoreURL());
			}, false);

		yield return null;
	}
}
