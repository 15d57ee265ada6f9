using System;
using System.Security.Cryptography;
using System.Text;

namespace DaldaLia.Security
{
    /// <summary>
    /// Encrypts keys and the licence store with AES under the key installed by
    /// SecureString.SetKey, covered (XOR) by this helper's key cover.
    /// </summary>
    public sealed class SecureHelper : IDisposable
    {
        private readonly byte[] keyCover;
        private bool disposed;

        /// <summary>
        /// Keeps only the cover: RegManager makes its helper before its static constructor has
        /// called SecureString.SetKey, so the key is read at each use.
        /// </summary>
        public SecureHelper(byte[] keyCover)
        {
            this.keyCover = (byte[])keyCover.Clone();
        }

        private Aes CreateAes()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("SecureHelper");
            }
            byte[] key = (byte[])SecureString.Key.Clone();
            for (int index = 0; index < key.Length; index++)
            {
                key[index] ^= keyCover[index % keyCover.Length];
            }
            Aes aes = Aes.Create();
            aes.Key = key;
            aes.IV = (byte[])SecureString.IV.Clone();
            return aes;
        }

        /// <summary>
        /// The text encrypted, as Base64.
        /// </summary>
        public SecureString SetEnc(SecureString plain)
        {
            SecureString result = SecureString.Empty;
            result.String = Convert.ToBase64String(SetEnc(Encoding.UTF8.GetBytes(plain.String)));
            return result;
        }

        /// <summary>
        /// The inverse of SetEnc(SecureString); text that is not its output throws.
        /// </summary>
        public SecureString SetDec(SecureString encrypted)
        {
            SecureString result = SecureString.Empty;
            result.String = Encoding.UTF8.GetString(toHex(Convert.FromBase64String(encrypted.String)));
            return result;
        }

        public byte[] SetEnc(byte[] plain)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform transform = aes.CreateEncryptor())
            {
                return transform.TransformFinalBlock(plain, 0, plain.Length);
            }
        }

        /// <summary>
        /// The inverse of SetEnc(byte[]).
        /// </summary>
        public byte[] toHex(byte[] encrypted)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform transform = aes.CreateDecryptor())
            {
                return transform.TransformFinalBlock(encrypted, 0, encrypted.Length);
            }
        }

        public void Dispose()
        {
            Array.Clear(keyCover, 0, keyCover.Length);
            disposed = true;
        }
    }
}
