/*
 * Boots the game from whatever scene holds this component. Start prepares player prefs, runs the
 * one-time global setup, and then either switches from the boot scene to the main scene or loads
 * the main scene's first layout. Update removes the component's object a few frames later.
 */
using UnityEngine;
using System.Collections.Generic;// 辞書を使うのに必要
using UnityEngine.SceneManagement;// SceneManagerを使うのに必要

public class L3_Initializer : MonoBehaviour
{

    static bool isGlobalInitialized = false;
    public static GameObject gameFirstLayout;
    int UpdateStepCount = 0;

    //下記を継承先classでOverrideしてsceneロード時に使う

    public virtual void GlobalInitialize()
    {

    }

    // Use this for initialization
    void Start()
    {
        L3_PlayerPrefs.Initialize();

        // The static flag runs GlobalInitialize, a hook for subclasses, and L3.Initialize only
        // once per process, with the hook going first.
        if (!isGlobalInitialized)
        {
            GlobalInitialize();
            isGlobalInitialized = true;
            L3.Initialize();
        }

        if (SceneManager.GetActiveScene().name == "BootScene")
        {
            L3_Main.ChangeSceneToMainScene();
        }

        else
        {
            L3_Main.LoadFirstLayoutForMainScene();
        }


        UpdateStepCount = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Start leaves the count at 1, and the next three Updates move it to 2, 3 and then 100.
        // The fourth Update therefore destroys this object.
        if (UpdateStepCount > 99)
        {
            Destroy(gameObject);
        }



        switch (UpdateStepCount)
        {

            case 1:

                UpdateStepCount += 1;
                break;

            case 2:
                UpdateStepCount += 1;
                break;

            case 3:
                UpdateStepCount = 100;
                break;

        }
    }
}
