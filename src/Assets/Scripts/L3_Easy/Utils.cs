/*
 * Returns a map from name to GameObject of the direct children of a Transform or GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class Utils {
    //子供を低コストで取得するための用関数
    //最初はDic<名前、子供Transform)を返却する形だったけどほんの１行のやり取りをする為だけに使用するとゴミ箱のゴミがめっちゃ増えた

    static public Dictionary<string,GameObject> FindAllChildrenGameObject(Transform TF){
        return FindAllChildrenGameObject(TF.gameObject);
    }

    static public Dictionary<string,GameObject> FindAllChildrenGameObject(GameObject GO){
        Dictionary<string,GameObject> work = new Dictionary<string,GameObject>();
        for(int index = 0; index < GO.transform.childCount; index++){
            Transform childObj = GO.transform.GetChild(index);
            // Only direct children are read. When two share a name, the later one in sibling order
            // overwrites the earlier one.
            work[childObj.name] = childObj.gameObject;
        }
        return work;
    }
}
