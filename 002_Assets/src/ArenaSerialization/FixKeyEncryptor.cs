using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class FixKeyEncryptor
{

    /// <summary>
    /// A 32-byte key selects 256-bit Rijndael; both directions read this same field, so text
    /// decrypts only with the bytes it was encrypted with.
    /// </summary>
    private static byte[] Key = new byte[32];

    /// <summary>
    /// The 16-byte IV matches the default 128-bit block and is reused on every call, so equal input
    /// always yields equal output.
    /// </summary>
    private static byte[] IV = new byte[16];


    public static string Encrypt(string unencrypted)
    {
        string encrypted = null;
        try
        {
            // If the inner Encrypt returns null, ToBase64String throws, and the catch turns that
            // into a null result.
            encrypted = Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(unencrypted)));
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }


        return encrypted;
    }

    private static byte[] Encrypt(byte[] buffer)
    {
        try
        {
            using (var csp = new RijndaelManaged())
            {
                return Trans(buffer, csp.CreateEncryptor(Key, IV));
            }
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }

        return null;
    }

    public static string Decrypt(string encrypted)
    {
        string unencrypted = null;
        try
        {
            var buffer = Convert.FromBase64String(encrypted);
            // A wrong key or corrupted data fails padding inside Decrypt, which returns null;
            // GetString then throws and is logged, so callers get null.
            var data = Decrypt(buffer);
            unencrypted = Encoding.UTF8.GetString(data);
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }
        return unencrypted;
    }

    private static byte[] Decrypt(byte[] buffer)
    {
        try
        {
            using (var csp = new RijndaelManaged())
            {
                return Trans(buffer, csp.CreateDecryptor(Key, IV));
            }
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }

        return null;
    }

    private static byte[] Trans(byte[] buffer, ICryptoTransform transform)
    {
        using (var ms = new MemoryStream())
        {
            // Disposing the CryptoStream writes the final padded block (5 input bytes become 16
            // with the default padding), so ToArray must run after this block.
            using (var stream = new CryptoStream(ms, transform, CryptoStreamMode.Write))
            {
                stream.Write(buffer, 0, buffer.Length);
            }

            // ToArray still works after the CryptoStream has closed the MemoryStream.
            return ms.ToArray();
        }
    }

}
