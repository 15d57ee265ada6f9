using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using WiSeVNC.Library.Streams;

/// <summary>
/// Security type 113, the MS-Logon II exchange: a Diffie-Hellman key over 64-bit numbers hides
/// the viewer's Windows user name (256 bytes) and password (64 bytes), which the Windows logon
/// API checks; the AuthWindowsSDDL access list then decides. Windows only.
/// </summary>
internal static class WindowsLogon
{
    private const int LOGON32_LOGON_NETWORK = 3;
    private const int LOGON32_PROVIDER_DEFAULT = 0;

    internal static bool Authenticate(BigEndianBinaryReader reader, BigEndianBinaryWriter writer, string domain, string sddl)
    {
        byte[] random = new byte[12];
        using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
        {
            generator.GetBytes(random);
        }
        ulong modulus = NextPrime((BitConverter.ToUInt32(random, 0) >> 1) | 0x40000000);
        ulong gen = BitConverter.ToUInt32(random, 4) % (modulus - 2) + 2;
        ulong secret = BitConverter.ToUInt32(random, 8) % (modulus - 2) + 1;
        WriteUInt64(writer, gen);
        WriteUInt64(writer, modulus);
        WriteUInt64(writer, PowMod(gen, secret, modulus));
        writer.Flush();
        ulong shared = PowMod(ReadUInt64(reader) % modulus, secret, modulus);
        byte[] key = BitConverter.GetBytes(shared).Reverse().ToArray();
        string user = Decrypt(reader.ReadBytes(256), key);
        string password = Decrypt(reader.ReadBytes(64), key);
        return Logon(user, domain, password, sddl);
    }

    private static bool Logon(string user, string domain, string password, string sddl)
    {
        IntPtr token;
        if (!LogonUser(user, String.IsNullOrEmpty(domain) ? "." : domain, password, LOGON32_LOGON_NETWORK, LOGON32_PROVIDER_DEFAULT, out token))
        {
            return false;
        }
        try
        {
            if (String.IsNullOrEmpty(sddl)) return true;
            using (WindowsIdentity identity = new WindowsIdentity(token))
            {
                // The first entry that names the user or one of the user's groups decides.
                foreach (CommonAce ace in new RawSecurityDescriptor(sddl).DiscretionaryAcl.OfType<CommonAce>())
                {
                    if (ace.SecurityIdentifier == identity.User || identity.Groups.Contains(ace.SecurityIdentifier))
                    {
                        return ace.AceQualifier == AceQualifier.AccessAllowed;
                    }
                }
                return false;
            }
        }
        finally
        {
            CloseHandle(token);
        }
    }

    /// <summary>
    /// DES in CBC mode whose IV is the key, as the viewer encrypts; the text ends at its first
    /// zero byte.
    /// </summary>
    private static string Decrypt(byte[] data, byte[] key)
    {
        using (DES des = DES.Create())
        {
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.None;
            byte[] reversed = key.Select(VncPassword.Reverse).ToArray();
            using (ICryptoTransform transform = des.CreateDecryptor(reversed, key))
            {
                string text = Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
                int end = text.IndexOf('\0');
                return end < 0 ? text : text.Substring(0, end);
            }
        }
    }

    private static ulong NextPrime(ulong value)
    {
        for (value |= 1; ; value += 2)
        {
            bool prime = true;
            for (ulong d = 3; d * d <= value && prime; d += 2)
            {
                prime = value % d != 0;
            }
            if (prime) return value;
        }
    }

    private static ulong PowMod(ulong value, ulong exponent, ulong modulus)
    {
        ulong result = 1;
        for (value %= modulus; exponent > 0; exponent >>= 1, value = value * value % modulus)
        {
            if ((exponent & 1) != 0) result = result * value % modulus;
        }
        return result;
    }

    private static void WriteUInt64(BigEndianBinaryWriter writer, ulong value)
    {
        writer.Write(BitConverter.GetBytes(value).Reverse().ToArray());
    }

    private static ulong ReadUInt64(BigEndianBinaryReader reader)
    {
        return BitConverter.ToUInt64(reader.ReadBytes(8).Reverse().ToArray(), 0);
    }

    [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool LogonUser(string user, string domain, string password, int logonType, int logonProvider, out IntPtr token);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool CloseHandle(IntPtr handle);
}
