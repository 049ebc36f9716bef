// イージング関数（0～1を受けて0～1を返す）
public class L3_Easing
{
    public static float Linear(float t)
    {
        return t;
    }

    public static float QuinticOut(float t)
    {
        t -= 1f;
        return t * t * t * t * t + 1f;
    }

    // 行って戻る（0→1→0）
    public static float QuinticJump(float t)
    {
        // t=0.25 gives 1-|-0.5| = 0.5, which QuinticOut turns into 0.96875; t=0.5 reaches the peak
        // of 1.
        return QuinticOut(1f - System.Math.Abs(2f * t - 1f));
    }
}
