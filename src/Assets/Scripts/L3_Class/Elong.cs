/*
 * Stores a long only as Blowfish-encoded text, under a random key for each instance. Value encodes
 * on set, and decodes and parses with long.Parse on get.
 */
using System;

public class Elong  {
    //暗号化用チリパーティー
    private string codeKey;
    private string codedValue;

    /// <summary>
    /// Range(int, int) excludes its upper end, so keys run from 100000 to 999998.
    /// </summary>
    public Elong(long firstValue = 0){
        //暗号解読キー
        codeKey = "" + UnityEngine.Random.Range(100000, 999999); //殆ど被る可能性がない
        //フィールドの値を初期化
        codedValue = L3_Blowfish.GetDornetroBlowfishEncodedText( "" + firstValue, codeKey );
    }

    //ここは必ず文字列に変換したいという有難迷惑
    //変換前提なので、文字列変換時エラーの場合はエラー吐くようにする
    public long Value {
        get{
            return long.Parse( L3_Blowfish.GetDornetroBlowfishDecodedText( codedValue, codeKey ) );
        }
        set{
            codedValue = L3_Blowfish.GetDornetroBlowfishEncodedText( "" + value, codeKey );
        }
    }
}
