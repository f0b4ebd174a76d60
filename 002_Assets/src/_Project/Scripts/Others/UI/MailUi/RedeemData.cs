/*
 * Builds request signing values: each instance draws a seven-letter random string when
 * constructed, and Sign joins a fixed salt, that string and the time span from GameData, then
 * returns the MD5 of the result in lower case. The unhashed joined text is left in the sign field.
 */
using Client.GameMain;
using System.Security.Cryptography;
using System;

public class RedeemData
{
    public string game_id = null;
    public string channel_id = null;
    public string version = null;
    public string device_key = null;
    public string platform = null;
    public string sign_time = null;

    /// <summary>
    /// Drawn once per instance, so every Sign call on the same object reuses it.
    /// </summary>
    public string sign_randstr = GetRandStr(7, true, string.Empty);
    public string sign = null;

    public string Sign()
    {
        sign = string.Empty;

        sign += "YOUR_SIGN_SALT";
        sign += sign_randstr;
        sign += this.Sign_time();

        string md5 = MD5.GetMd5String(sign);

        Debuger.Log(LOGID.Old, 1111111);
        return md5.ToLower();
    }

    public string Sign_time()
    {
        return GameData.getInstance().GetTimeSpan();
    }

    /// <summary>
    /// Seeds System.Random from four bytes of the crypto provider, then appends length characters
    /// picked from custom plus, when useLow is set, the lowercase alphabet; s starts null, so a
    /// length of zero returns null.
    /// </summary>
    public static string GetRandStr(int length, bool useLow, string custom)
    {
        byte[] b = new byte[4];
        new RNGCryptoServiceProvider().GetBytes(b);
        Random r = new Random(BitConverter.ToInt32(b, 0));

        string s = null;
        string str = custom;

        if (useLow)
        {
            str += "abcdefghijklmnopqrstuvwxyz";
        }

        for (int i = 0; i < length; i++)
        {
            s += str.Substring(r.Next(0, str.Length - 1), 1);
        }

        return s;
    }
}
