/*
 * Holds game progress: static fields for screen state, plus getters and setters over
 * L3_PlayerPrefs for flags, item slots, hint coins, a completion count and several counters. Each
 * counter update reads the stored value and writes the new one back.
 */
using UnityEngine;

public class UserData {

    /***---スクショ機能で追加---***/
    //拡大表示の番号
    static public int nowDetailRoom;

    //拡大表示かどうか
    static public bool IsDetail = false;

    //アイテム番号
    static public int selectedItem;
    /***--------***/

    static public int nowRoom = 1;

    static public bool GetFlag(string progress){
        return L3_PlayerPrefs.GetBool(progress);
    }
    static public void SetFlag(string progress, bool flag = true){
        L3_PlayerPrefs.SetBool(progress, flag);
    }


    /// <summary>
    /// Each bag slot has its own key: slot 3 is stored under Item3.
    /// </summary>
    static public int GetItemNumber(int itemBagNumber){
        return L3_PlayerPrefs.GetInt("Item" + itemBagNumber);
    }

    static public void SetItemNumber(int itemBagNumber, int itemNumber){
        L3_PlayerPrefs.SetInt("Item"+ itemBagNumber, itemNumber);
    }

    static public int GetHintCoin(){
        return L3_PlayerPrefs.GetInt("HintCoin");
    }
    static public void CountUpHintCoin(){
        // Stops once Complete equals Layout_Game.coinMax. Otherwise HintCoin and Complete each
        // rise by one, and only HintCoin is lowered when coins are spent.
        if (UserData.GetComplete() == Layout_Game.coinMax) return;
        
        L3_PlayerPrefs.SetInt("HintCoin", UserData.GetHintCoin() + 1);
        CountUpComplete();

    }
    static public void CountDownHintCoin(int count){
        L3_PlayerPrefs.SetInt("HintCoin", UserData.GetHintCoin() - count);
    }

    static public int GetComplete(){
        return L3_PlayerPrefs.GetInt("Complete");
    }
    static public void CountUpComplete(){
        L3_PlayerPrefs.SetInt("Complete", UserData.GetComplete() + 1);
    }

    static public int GetSetJewelCount(){
        return L3_PlayerPrefs.GetInt("SetJewelCount");
    }
    /// <summary>
    /// Adds one to the stored count and takes no value, despite the Set prefix.
    /// </summary>
    static public void SetJewelCount(){
        L3_PlayerPrefs.SetInt("SetJewelCount", UserData.GetSetJewelCount() + 1);
    }

    static public int GetPlayCount(){
        return L3_PlayerPrefs.GetInt("PlayCount");
    }
    static public void SetPlayCount(){
        L3_PlayerPrefs.SetInt("PlayCount", UserData.GetPlayCount() + 1);
    }

    static public bool isGetNoReviewPopup(){
        // Reads true when the key was never written.
        return L3_PlayerPrefs.GetBool("GetNoReviewPopup",true);
    }
    static public void SetGetNoReviewPopup(bool flag){
        L3_PlayerPrefs.SetBool("GetNoReviewPopup", flag);
    }




}
