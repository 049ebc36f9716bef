/*
 * Builds the persistent framework object once. Initialize instantiates a prefab from Resources and
 * looks up its camera and child sprites by path. It sizes the fade overlay, the debug log window
 * and the four edge bars from the plugin's base width and height, and wires the debug button to
 * L3_Debug. It then keeps the object alive across scene loads and initializes the sound and asset
 * modules. The static fields hold those lookups for the rest of the process, and camera is what
 * L3_Input uses to map the mouse into world space.
 */
using UnityEngine;
using UnityEngine.UI;

public class L3 {
    public enum PlatformMode
    {
        Auto,
        Editor,
        Android,
        iOS
    }

    private static GameObject L3_GO;
    private static Camera _camera;
    private static SpriteRenderer blackOutSR;
    private static GameObject debugLogWindow;
    private static SpriteRenderer debugLogButton;
    private static SpriteRenderer debugLogBackground;
    private static TextMesh debugLogtext;


    /// <summary>
    /// Null until Initialize has run.
    /// </summary>
    public static Camera camera{
        get
        {
            return _camera;
        }
    }

    static bool isInitialized;

    public static void Initialize()
    {
        // The flag is set only at the end, so an exception partway through leaves it false and a
        // later call starts over.
        if (isInitialized) return;



        L3_GO = Object.Instantiate(Resources.Load("L3_Prefab")) as GameObject;
        L3_GO.GetComponent<L3_Main>().SetSelfInstance();

        _camera = L3_GO.transform.Find("Camera28_L3").GetComponent<Camera>();

        blackOutSR = L3_GO.transform.Find("Camera28_L3/BlackOut").GetComponent<SpriteRenderer>();
        // The overlay's scale is the base size divided by 64, plus one. For a base width of 640
        // the x scale is 640 / 64 + 1 = 11.
        blackOutSR.transform.localScale = new Vector3(DornetroUnityPlugin4.BASE_WIDTH / 64f + 1f, DornetroUnityPlugin4.BASE_HEIGHT / 64f + 1f, 1);

        debugLogButton = L3_GO.transform.Find("Camera28_L3/DebugLog/Button").GetComponent<SpriteRenderer>();
        // Screen point (0, Screen.height) is the top-left corner of the screen. The +32 and -32
        // offsets move the button inward from that corner, and z -1 places it in front.
        var lp = _camera.ScreenToWorldPoint(new Vector3(0,Screen.height,0));
        debugLogButton.transform.localPosition = new Vector3(lp.x+32, lp.y-32, -1);


        debugLogBackground = L3_GO.transform.Find("Camera28_L3/DebugLog/Window/Alpha").GetComponent<SpriteRenderer>();
        debugLogBackground.transform.localScale = new Vector3(DornetroUnityPlugin4.BASE_WIDTH / 64f + 1f, DornetroUnityPlugin4.BASE_HEIGHT / 64f + 1f, 1);

        debugLogtext = L3_GO.transform.Find("Camera28_L3/DebugLog/Window/Text").GetComponent<TextMesh>();
        // Puts the text's origin at the top-left of the base area: half the width to the left of
        // centre and half the height above it.
        debugLogtext.transform.localPosition = new Vector3(-DornetroUnityPlugin4.BASE_WIDTH / 2f, DornetroUnityPlugin4.BASE_HEIGHT / 2f, -1);


        debugLogWindow = L3_GO.transform.Find("Camera28_L3/DebugLog/Window").gameObject;
        // The window starts hidden. L3_Debug receives the window and text before the button's
        // click handler is attached, so the toggle always has both.
        debugLogWindow.SetActive(false);

        L3_Debug.Initialize(debugLogWindow, debugLogtext);
        L3_ClickEvent.SetOnClickEvent(debugLogButton.gameObject, () => { L3_Debug.ToggleDebugLogWindow(); });
        // With debugging off the button is hidden, so the log window cannot be opened from the
        // screen.
        if(!L3_Debug.isEnableDebug)
        {
            debugLogButton.gameObject.SetActive(false);
        }

        // The top and bottom bars span the base width plus four units of scale and sit at y 768
        // and -768. The left and right bars span the base height and sit at x -488 and 488, all at
        // z 1.
        L3_GO.transform.Find("Camera28_L3/AntiOverflow/Top").localScale = new Vector3(DornetroUnityPlugin4.BASE_WIDTH / 64f + 4f, 4, 1);
        L3_GO.transform.Find("Camera28_L3/AntiOverflow/Top").localPosition = new Vector3(0, 768, 1);
        L3_GO.transform.Find("Camera28_L3/AntiOverflow/Bottom").localScale = new Vector3(DornetroUnityPlugin4.BASE_WIDTH / 64f + 4f, 4, 1);
        L3_GO.transform.Find("Camera28_L3/AntiOverflow/Bottom").localPosition = new Vector3(0, -768, 1);
        L3_GO.transform.Find("Camera28_L3/AntiOverflow/Left").localScale = new Vector3(4, DornetroUnityPlugin4.BASE_HEIGHT / 64f + 4f, 1);
        L3_GO.transform.Find("Camera28_L3/AntiOverflow/Left").localPosition = new Vector3(-488, 0, 1);
        L3_GO.transform.Find("Camera28_L3/AntiOverflow/Right").localScale = new Vector3(4, DornetroUnityPlugin4.BASE_HEIGHT / 64f + 4f, 1);
        L3_GO.transform.Find("Camera28_L3/AntiOverflow/Right").localPosition = new Vector3(488, 0, 1);



        // Keeps the object and its camera across scene changes, which is what lets the once-only
        // guard above hold.
        Object.DontDestroyOnLoad(L3_GO);
        L3_Sound.Initialize();
        L3_Asset.Initialize();

        isInitialized = true;
    }

    static PlatformMode _platformMode;
    public static PlatformMode platformMode
    {
        get
        {
            return PlatformMode.Android;
        }

        set
        {
            _platformMode = value;
        }
    }

}
