/*
 * Shows a server error popup; tapping the backdrop removes it and returns to the title layout.
 */
using UnityEngine;
using System.Collections;

// サーバーエラー
public class Popup_ServerError : L3_LayoutController
{
	private static GameObject GO;
	/// <summary>
	/// View sets this and Hide clears it, so no second popup is created until the first is hidden.
	/// </summary>
	private static bool isViewing;

	// サーバーエラーポップアップ表示
	public static void View()
	{
		if (isViewing) return;

		GO = GameObject.Instantiate(L3_Asset.LoadPrefab("Popup_ServerError"));
		GO.transform.parent = L3_LayoutRoot.layoutRootObject.transform;

		isViewing = true;
	}

	// サーバーエラーポップアップ非表示
	public static void Hide()
	{
		if (GO == null)
		{
			return;
		}

		isViewing = false;

		// The popup is destroyed at once, with no out animation.
		GameObject.Destroy(GO);
	}

	public override IEnumerator OnActiveLayout()
	{
		L3_ClickEvent.SetOnClickEvent(Find("BackAlpha"), delegate
			{
				Hide();
				L3_LayoutController.ChangeLayout("Layout_Title");
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
			});

		yield return null;
	}
}
