/*
 * Blowfish encryption in ECB mode with PKCS7 padding through BouncyCastle, keyed by the UTF-8
 * bytes of the key; both public methods go through Process, which turns UTF-8 text into lowercase
 * hex and hex back into text.
 */
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

public class L3_Blowfish
{
    // 暗号化（結果はURLにそのまま載せられる小文字の16進文字列）
    public static string GetDornetroBlowfishEncodedText(string text, string key)
    {
        // A null text becomes empty, and PKCS7 still pads that to one full 8-byte block, so the
        // result is 16 hex characters.
        byte[] result = Process(true, Encoding.UTF8.GetBytes(text ?? string.Empty), key);
        return System.Convert.ToHexStringLower(result);
    }

    // 復号化
    public static string GetDornetroBlowfishDecodedText(string text, string key)
    {
        byte[] result = Process(false, System.Convert.FromHexString(text ?? string.Empty), key);
        return Encoding.UTF8.GetString(result);
    }

    // Blowfish(ECB, PKCS7)で変換する
    private static byte[] Process(bool forEncryption, byte[] input, string key)
    {
        PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new BlowfishEngine(), new Pkcs7Padding());
        cipher.Init(forEncryption, new KeyParameter(Encoding.UTF8.GetBytes(key)));
        return cipher.DoFinal(input);
    }
}
