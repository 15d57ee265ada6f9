using System;
using System.Runtime.Serialization;

namespace DaldaLia.Security
{
    /// <summary>
    /// A password or key as the product passes it between its parts, over WCF and in the
    /// licence store. SetKey installs the process-wide key that SecureHelper encrypts with.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class SecureString
    {
        private static byte[] key;
        private static byte[] iv;

        [DataMember]
        private string text = System.String.Empty;

        /// <summary>
        /// A new empty instance on every call, so callers may fill it in.
        /// </summary>
        public static SecureString Empty
        {
            get { return new SecureString(); }
        }

        public static void SetKey(byte[] key, byte[] iv)
        {
            SecureString.key = key;
            SecureString.iv = iv;
        }

        internal static byte[] Key
        {
            get { return key; }
        }

        internal static byte[] IV
        {
            get { return iv; }
        }

        public string String
        {
            get { return text; }
            set { text = value ?? System.String.Empty; }
        }

        public int Length
        {
            get { return text.Length; }
        }

        public static explicit operator string(SecureString value)
        {
            return value == null ? null : value.text;
        }
    }
}
