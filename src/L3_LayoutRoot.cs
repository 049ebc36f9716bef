using UnityEngine;

// L3_Prefabの"LayoutRoot"に付く。レイアウトはこの下に置かれる
public class L3_LayoutRoot : MonoBehaviour
{
    public static GameObject layoutRootObject;

    /// <summary>
    /// Set in Awake so layouts can reach it from Start. A later root overwrites it.
    /// </summary>
    void Awake()
    {
        layoutRootObject = gameObject;
    }
}
