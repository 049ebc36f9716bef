/*
 * Fades a full-screen sprite to cover or uncover the view and reports whether a fade is in
 * progress. Start stores the sprite and this instance in static fields, so the static BlackIn and
 * BlackOut work only after it has run, and they start their coroutines on that instance. BlackOut
 * fades the sprite in and then calls the caller's action. BlackIn reveals the scene by fading the
 * sprite out.
 */
using System.Collections;
using System.Collections.Generic;//辞書データに必要
using UnityEngine;

public class L3_BlackOutController : L3_MonoBehaviour
{
    static SpriteRenderer SR;
    static Color imageColor = new Color(0, 0, 0);
    static int fadeFrameCount = 18;

    static bool blackIning = false;
    static bool blackOuting = false;

    static L3_BlackOutController blackOutController;

    /// <summary>
    /// L3_ClickEvent handlers check this value. Pointer input is ignored during either fade and,
    /// because only BlackIn clears blackOuting, also until the screen is revealed again.
    /// </summary>
    public static bool enableBlackOut
    {
        get
        {
            if (blackIning || blackOuting) return true;
            return false;
        }
    }

    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        blackOutController = this;
        L3_BlackOutController.blackIning = false;
    }

    public static void BlackIn(float wait = 0)
    {
        if (L3_BlackOutController.blackIning) return;
        L3_BlackOutController.blackOuting = false;
        L3_BlackOutController.blackIning = true;
        // BlackIn reuses the colour of the last BlackOut, so after a white-out it fades from
        // white.
        SR.color = new Color(imageColor.r, imageColor.g, imageColor.b, 1.0f);
        SR.gameObject.SetActive(true);
        blackOutController.BlackInStart();
    }

    public void BlackInStart()
    {
        StartCoroutine(BlackInCoroutine());
    }

    IEnumerator BlackInCoroutine()
    {
        // Holds the fully opaque cover for three frames before the fade begins.
        yield return null;
        yield return null;
        yield return null;

        for (var i = 1; i <= L3_BlackOutController.fadeFrameCount; ++i)
        {
            // With 18 frames the alpha goes 17/18, 16/18 and so on, down to 0 at the last step.
            SR.color = new Color(imageColor.r, imageColor.g, imageColor.b, 1f - ((float)i / L3_BlackOutController.fadeFrameCount));

            yield return null;
        }


        L3_BlackOutController.blackIning = false;
        SR.gameObject.SetActive(false);
    }

    public static void BlackOut(System.Action finishAction, bool whiteOut = false)
    {
        // Any BlackOut made while blackOuting is set is ignored, including its finish action. This
        // also covers a finished BlackOut that no BlackIn has yet followed.
        if (L3_BlackOutController.blackOuting) return;
        if (!whiteOut)
        {
            imageColor = new Color(0, 0, 0);
        }
        else
        {
            imageColor = new Color(1, 1, 1);
        }

        L3_BlackOutController.blackOuting = true;
        SR.color = new Color(imageColor.r, imageColor.g, imageColor.b, 0f);
        SR.gameObject.SetActive(true);
        blackOutController.BlackOutStart(finishAction);
    }

    public void BlackOutStart(System.Action finishAction)
    {
        StartCoroutine(BlackOutCoroutine(finishAction));
    }

    IEnumerator BlackOutCoroutine(System.Action finishAction)
    {
        for (var i = 1; i <= L3_BlackOutController.fadeFrameCount; ++i)
        {
            SR.color = new Color(imageColor.r, imageColor.g, imageColor.b, ((float)i / L3_BlackOutController.fadeFrameCount));
            yield return null;
        }

        // The sprite stays fully opaque and active after the action runs; only BlackIn removes it.
        finishAction();
    }

}
