/*
 * Uses the same scheme as Elong for a string: the value is kept Blowfish-encoded under a six-digit
 * random key and decoded on every read.
 */
using System;

public class Estring  {
    //暗号化用チリパーティー
    private string codeKey;
    private string codedValue;

    /// <summary>
    /// Each instance draws its own key between 100000 and 999998.
    /// </summary>
    public Estring(string firstValue = ""){
        //暗号解読キー
        codeKey = "" + UnityEngine.Random.Range(100000, 999999); //殆ど被る可能性がない
        //フィールドの値を初期化
        codedValue = L3_Blowfish.GetDornetroBlowfishEncodedText( firstValue, codeKey );
    }

    public string Value {
        get{
            return L3_Blowfish.GetDornetroBlowfishDecodedText( codedValue, codeKey );
        }
        set{
            codedValue = L3_Blowfish.GetDornetroBlowfishEncodedText( value, codeKey );
        }
    }
}
