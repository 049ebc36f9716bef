/*
 * Shows one story. OnActiveLayout finds Sakura's face, eye and lip renderers and the text box,
 * loads the lines of the story chosen by the static storyNumber, and makes taps on BackAlpha
 * advance. Each line first shows closed-eye and closed-mouth sprites, opens them after 0.15
 * seconds through a wait task, then sets the text and plays the voice. After the last line the
 * layout destroys itself. Story 1 then starts the tutorial, and story 3 raises the review flag and
 * goes to the clear layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// [ストーリー] レイアウト制御クラス
/// </summary>
public class Layout_Story : L3_LayoutController
{
    /// <summary>
    /// LoadLines uses this as the key into storyData, so it must be set before the layout becomes
    /// active.
    /// </summary>
    public static int storyNumber; // 表示するストーリーの番号

    private List<Story.StoryLineSetting> lines = new List<Story.StoryLineSetting>(); // このストーリーのセリフ
    private int lineIndex;

    private SpriteRenderer etcSR; // さくら（顔・体）
    private SpriteRenderer eyeSR; // さくら（目）
    private SpriteRenderer lipSR; // さくら（口）
    private TMPro.TextMeshPro mainTM; // セリフ

    public override IEnumerator OnActiveLayout()
    {
        etcSR = Find("Sakura/Etc").GetComponent<SpriteRenderer>();
        eyeSR = Find("Sakura/Eye").GetComponent<SpriteRenderer>();
        lipSR = Find("Sakura/Lip").GetComponent<SpriteRenderer>();
        mainTM = Find("TextArea/MainText").GetComponent<TMPro.TextMeshPro>();

        LoadLines();

        // タップで次のセリフへ
        L3_ClickEvent.SetOnClickEvent(Find("BackAlpha"),
            () =>
            {
                NextLine();
            }, true);

        ShowLine();
        yield return null;
    }

    /// <summary>
    /// ストーリーデータからこのストーリーのセリフを読み込む
    /// </summary>
    private void LoadLines()
    {
        TextAsset storyText = L3_Asset.Load("StoryData", typeof(TextAsset)) as TextAsset;
        Dictionary<string, object> storyData = (MiniJSON.Json.Deserialize(storyText.text) as Dictionary<string, object>)["storyData"] as Dictionary<string, object>;
        Dictionary<string, object> story = storyData[storyNumber.ToString()] as Dictionary<string, object>;

        // Lines are keyed "1", "2" and so on, and reading stops at the first missing number, so a
        // gap ends the story there. A story without key "1" gives an empty list.
        for (int i = 1; story.ContainsKey(i.ToString()); i++)
        {
            Dictionary<string, object> line = story[i.ToString()] as Dictionary<string, object>;
            Story.StoryLineSetting setting = new Story.StoryLineSetting();
            setting.voiceFileName = (string)line["voiceFileName"];
            setting.face = (string)line["face"];
            setting.mainText = (string)line["mainText"];
            lines.Add(setting);
        }
    }

    /// <summary>
    /// 今のセリフを表示してボイスを鳴らす
    /// </summary>
    private void ShowLine()
    {
        Story.StoryLineSetting line = lines[lineIndex];
        string sakura = "Sakura_" + line.face;

        // 目と口を閉じた顔から始めて、少しして開く
        etcSR.sprite = L3_Asset.Load(sakura + "_etc", typeof(Sprite)) as Sprite;
        eyeSR.sprite = L3_Asset.Load(sakura + "_eye_close", typeof(Sprite)) as Sprite;
        lipSR.sprite = L3_Asset.Load(sakura + "_lip_close", typeof(Sprite)) as Sprite;
        // Clearing first drops a pending OpenFace from the previous line, so a quick tap cannot
        // open the old face over the new one.
        TaskAllClear();
        AddWaitTask("OpenFace", 0.15f, null,
            () =>
            {
                eyeSR.sprite = L3_Asset.Load(sakura + "_eye", typeof(Sprite)) as Sprite;
                lipSR.sprite = L3_Asset.Load(sakura + "_lip", typeof(Sprite)) as Sprite;
            });

        mainTM.text = line.mainText;
        L3_Sound.PlaySE(L3_Asset.Load(line.voiceFileName, typeof(AudioClip)) as AudioClip, L3_Sound.Channel.Voice, 1.0f);
    }

    /// <summary>
    /// 次のセリフへ。最後のセリフの後はストーリーを閉じる
    /// </summary>
    private void NextLine()
    {
        lineIndex++;
        if (lineIndex < lines.Count)
        {
            ShowLine();
            return;
        }

        Destroy(gameObject);

        if (storyNumber == 1)
        {
            Layout_Game.SetTutorial();
        }
        else if (storyNumber == 3)
        {
            Popup_Review.reviewflg = true;
            L3_LayoutController.ChangeLayout("Layout_Clear");
        }
    }
}
