/*
 * Adds press and release scale animations to a UI object. Awake picks one of three styles by
 * actionType and registers handlers with L3_ClickEvent. Each handler first clears running tasks
 * with TaskAllClear, then queues tweens through AddAnimationTask that write localScale, measured
 * from the scale recorded in Awake.
 */
using UnityEngine;

public class ButtonAction : L3_MonoBehaviour {
    private Transform TF;
    private float baseScale;
    private float baseScaleX;
    private float baseScaleY;

    //アニメーション系
    public int actionType;

    /// <summary>
    /// actionType must be set before Awake, for example in the inspector. The values 0, 1 and 2
    /// each pick one style; any other value registers no handlers.
    /// </summary>
    private void Awake() {
        if (actionType == 0) ActionType0();
        else if (actionType == 1) ActionType1();
        if (actionType == 2) ActionType2();
    }

    private void ActionType0() {
        TF = transform;
        // Only x is recorded and both axes receive it, so a non-uniform scale becomes uniform on
        // the first press: (1, 2) becomes about (0.909, 0.909).
        baseScale = TF.localScale.x;

        L3_ClickEvent.SetOnPressEvent(gameObject, () => {
            TaskAllClear();
            float beforeScale = baseScale;
            // Shrinks to base/1.1 over 0.1 s, so base 1.0 gives about 0.909.
            float nextScale = baseScale / 1.1f;
            AddAnimationTask("OnPress", 0.1f, 0.0f, 0.0f, beforeScale, nextScale, L3_Easing.Linear, null, null, (float r) => { TF.localScale = new Vector3(r, r, 1); }, null);
        });

        L3_ClickEvent.SetOnReleaseEvent(gameObject, () => {
            TaskAllClear();
            // Starts from the current scale, so a release during the press tween returns from
            // wherever it stopped, over 0.05 s.
            float beforeScale = TF.localScale.x;
            float nextScale = baseScale;
            AddAnimationTask("OnPress", 0.05f, 0.0f, 0.0f, beforeScale, nextScale, L3_Easing.Linear, null, null, (float r) => { TF.localScale = new Vector3(r, r, 1); }, null);
        });
    }

    private void ActionType1() {
        TF = transform;
        baseScaleX = TF.localScale.x;
        baseScaleY = TF.localScale.y;

        L3_ClickEvent.SetOnPressEvent(gameObject, () => {
            TaskAllClear();
            float beforeScale = baseScaleX;
            float nextScale = baseScaleX * 0.9f;
            // x shrinks to 90% and y grows to 115% over 0.2 s with QuinticJump, so base (1, 1)
            // heads to (0.9, 1.15). The y tween keeps whatever x the x tween last wrote.
            AddAnimationTask("OnPressX", 0.2f, 0.0f, 0.0f, beforeScale, nextScale, L3_Easing.QuinticJump, null, null, (float r) => { TF.localScale = new Vector3(r, baseScaleY, 1); }, null);
            beforeScale = baseScaleY;
            nextScale = baseScaleY * 1.15f;
            AddAnimationTask("OnPressY", 0.2f, 0.0f, 0.0f, beforeScale, nextScale, L3_Easing.QuinticJump, null, null, (float r) => { TF.localScale = new Vector3(TF.localScale.x, r, 1); }, null);
        });

        L3_ClickEvent.SetOnReleaseEvent(gameObject, () => {
            TaskAllClear();
            float beforeScale = baseScaleX;
            float nextScale = baseScaleX / 1.05f;
            // Both release tweens write x only and set y back to base. The first runs from base x
            // to base x/1.05 (1.0 to about 0.952) over 0.1 s; the second runs from the x read at
            // release back to base over 0.05 s.
            AddAnimationTask("OnPress", 0.1f, 0.0f, 0.0f, beforeScale, nextScale, L3_Easing.Linear, null, null, (float r) => { TF.localScale = new Vector3(r, baseScaleY, 1); }, null);
            nextScale = TF.localScale.x;
            beforeScale = baseScaleX;
            AddAnimationTask("OnPress", 0.05f, 0.0f, 0.0f, nextScale, beforeScale, L3_Easing.Linear, null, null, (float r) => { TF.localScale = new Vector3(r, baseScaleY, 1); }, null);
        });
    }

    private void ActionType2() {
        TF = transform;
        baseScale = TF.localScale.x;

        L3_ClickEvent.SetOnPressEvent(gameObject, () => {
            TaskAllClear();
            float beforeScale = baseScale;
            // Grows instead of shrinking: base/0.9 turns 1.0 into about 1.111.
            float nextScale = baseScale / 0.9f;
            AddAnimationTask("OnPress", 0.1f, 0.0f, 0.0f, beforeScale, nextScale, L3_Easing.Linear, null, null, (float r) => { TF.localScale = new Vector3(r, r, 1); }, null);
        });

        L3_ClickEvent.SetOnReleaseEvent(gameObject, () => {
            TaskAllClear();
            float beforeScale = TF.localScale.x;
            float nextScale = baseScale;
            AddAnimationTask("OnPress", 0.05f, 0.0f, 0.0f, beforeScale, nextScale, L3_Easing.Linear, null, null, (float r) => { TF.localScale = new Vector3(r, r, 1); }, null);
        });
    }
}
