using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The DES of VNC authentication: the password's first 8 bytes, each with its bits reversed,
/// are the key.
/// </summary>
internal static class VncPassword
{
    internal static byte[] Encrypt(string password, byte[] challenge)
    {
        byte[] key = new byte[8];
        Encoding.GetEncoding("ISO-8859-1").GetBytes(password, 0, Math.Min(password.Length, 8), key, 0);
        for (int i = 0; i < 8; i++)
        {
            key[i] = Reverse(key[i]);
        }
        return Des(key, challenge);
    }

    internal static byte Reverse(byte value)
    {
        int result = 0;
        for (int bit = 0; bit < 8; bit++)
        {
            result |= ((value >> bit) & 1) << (7 - bit);
        }
        return (byte)result;
    }

    /// <summary>
    /// DES encryption in ECB mode over whole blocks.
    /// </summary>
    internal static byte[] Des(byte[] key, byte[] data)
    {
        using (DES des = DES.Create())
        {
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.None;
            using (ICryptoTransform transform = des.CreateEncryptor(key, null))
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
