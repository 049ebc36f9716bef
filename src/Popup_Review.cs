/*
 * Asks the user to review the app. View creates the popup under the layout root and stores it in
 * the static GO, which Hide later animates out and destroys. Close and Later only hide it, and Not
 * View also writes a user-data setting before hiding. Review opens the store page but leaves the
 * popup open.
 */
using UnityEngine;
using System.Collections;

// レビュー促すポップアップ
public class Popup_Review : L3_LayoutController
{
	private static GameObject GO;
	public static bool reviewflg;

	// レビューポップアップ表示
	public static void View()
	{
		// GO is overwritten on each call, so Hide acts only on the most recent instance.
		GO = GameObject.Instantiate(L3_Asset.LoadPrefab("Popup_Review"));
		GO.transform.parent = L3_LayoutRoot.layoutRootObject.transform;
	}

	// レビューポップアップ非表示
	public static void Hide()
	{
		if (GO == null)
		{
			return;
		}
		GO.GetComponent<Animator> ().Play ("Popup_out");
		GO.GetComponent<L3_LayoutController>().AddWaitTask("wait", 0.4f, delegate
			{
			}, delegate
			{
				// Destruction waits 0.4 seconds for the out animation.
				GameObject.Destroy(GO);
				
            });
	}

	public override IEnumerator OnActiveLayout()
	{
		L3_ClickEvent.SetOnClickEvent(Find("ButtonClose"), delegate
			{
				Hide();
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
			});
		
		L3_ClickEvent.SetOnClickEvent(Find("ButtonAfter"), delegate
			{
				Hide();
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
			});
		
		L3_ClickEvent.SetOnClickEvent(Find("ButtonNotView"), delegate
			{
				UserData.SetGetNoReviewPopup(false);
				Hide();
				L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
			});

        L3_ClickEvent.SetOnClickEvent(Find("ButtonReview"), delegate
            {
                Application.OpenURL(URL.GetStoreURL());
                L3_Sound.PlaySEAutoChannel(L3_Asset.Load("buttonTap", typeof(AudioClip)) as AudioClip, 0.7f);
            });

		// reviewflg is cleared once all four buttons are wired.
		reviewflg = false;
		yield return null;
	}
}
