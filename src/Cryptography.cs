/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, passing ciphertext around
 * as Base64 text. Both methods build a RijndaelManaged transform from the same key and IV, which
 * are taken from one constant, so DecryptAES256 only recovers text that EncryptAES256 produced.
 * Any exception, including one from a null argument, is caught and returned as null.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// 암호화 관련 클래스
/// </summary>
public class Cryptography
{
    // 암호화 키
    private static readonly string KEY = "YOUR_32_CHARACTER_AES_KEY_HERE!!";
    /// <summary>
    /// The first 16 characters are passed as the IV, which matches the 16-byte block size.
    /// </summary>
    private static readonly string KEY_128 = KEY.Substring(0, 16);
    /// <summary>
    /// Passed as the key; its UTF-8 bytes must form a valid AES key length.
    /// </summary>
    private static readonly string KEY_256 = KEY.Substring(0, 32);
    
    /// <summary>
    /// 문자열을 AES256 방식으로 암호화한다.
    /// </summary>
    /// <param name="plain">암호화 대상</param>
    /// <returns></returns>
    public static string EncryptAES256(string plain)
    {
        try
        {
            byte[] b = Encoding.UTF8.GetBytes(plain);

            RijndaelManaged rm = new RijndaelManaged();
            rm.Mode = CipherMode.CBC;
            rm.Padding = PaddingMode.PKCS7;
            rm.KeySize = 256;

            MemoryStream ms = new MemoryStream();
            ICryptoTransform ct = rm.CreateEncryptor(Encoding.UTF8.GetBytes(KEY_256), Encoding.UTF8.GetBytes(KEY_128));

            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            cs.Write(b, 0, b.Length);
            // Writes the final padded block; without this call the last block would be missing
            // from ms. For example, a 5-byte input pads to one 16-byte block, which becomes 24
            // Base64 characters.
            cs.FlushFinalBlock();

            byte[] encrypted = ms.ToArray();
            string result = Convert.ToBase64String(encrypted);

            cs.Close();
            ms.Close();

            return result;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// 문자열을 AES256 방식으로 복호화 한다.
    /// </summary>
    /// <param name="encrypt">복호화 대상</param>
    /// <returns></returns>
    public static string DecryptAES256(string encrypt)
    {
        try
        {
            byte[] b = Convert.FromBase64String(encrypt);

            RijndaelManaged rm = new RijndaelManaged();
            rm.Mode = CipherMode.CBC;
            rm.Padding = PaddingMode.PKCS7;
            rm.KeySize = 256;

            MemoryStream ms = new MemoryStream(b);
            ICryptoTransform ct = rm.CreateDecryptor(Encoding.UTF8.GetBytes(KEY_256), Encoding.UTF8.GetBytes(KEY_128));

            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Read);
            // Plaintext is never longer than its padded ciphertext, so b.Length bytes are enough.
            // The loop stops when Read returns 0, and readcount holds the real length (16 bytes
            // in, 5 out in the example above).
            byte[] dec = new byte[b.Length];
            int readcount = 0, count;
            while ((count = cs.Read(dec, readcount, dec.Length - readcount)) > 0) readcount += count;

            string result = Encoding.UTF8.GetString(dec, 0, readcount);

            cs.Close();
            ms.Close();

            return result;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
