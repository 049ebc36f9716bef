/*
 * Loads all sprites at a Resources path into spriteList. GetSprite looks them up by name through a
 * dictionary it builds on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : MonoBehaviour {
    public Sprite[] spriteList = new Sprite[0];
    private Dictionary<string, int> spriteKey;

    public Texture2D texture = null;

    //スプライトの読み込み
    public void SetSprite(string setPath) {
        //パスを調整する
        setPath = setPath.Replace(".png", string.Empty);
        // Turns an asset path into the form Resources.LoadAll expects:
        // Assets/Resources/ui/icons.png becomes ui/icons.
        setPath = setPath.Replace("Assets/Resources/", string.Empty);
        Sprite[] spriteListWork = Resources.LoadAll<Sprite>(setPath);

        spriteList = new Sprite[ spriteListWork.Length ];
        // Clearing the cache makes the next GetSprite rebuild the name index from the new list.
        spriteKey = null;

        int i_spriteList = -1;
        foreach (Sprite sprite in spriteListWork) {
            i_spriteList++;
            spriteList[i_spriteList] = sprite;
        }
    }

    //スプライトの取得
    public Sprite GetSprite(string spriteName) {
        if (spriteKey == null) {
            spriteKey = new Dictionary<string, int>();

            int spriteListMax = spriteList.Length;
            for (int i = 0; i < spriteListMax; i++) {
                // When names repeat, the later index wins.
                spriteKey[spriteList[i].name] = i;
            }
        }
        if(!spriteKey.ContainsKey(spriteName)){
            // An unknown name logs an error and returns null.
            L3_Debug.LogError( "「" + spriteName + "」が見つかりません" );
            return null;
        }
        return spriteList[ spriteKey[spriteName]  ];
    }
}
