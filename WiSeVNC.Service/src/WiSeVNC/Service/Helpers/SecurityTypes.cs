/*
 * Holds a list of SecurityType values that can be serialized with a binary formatter into one
 * binary registry value under Constants.RegAppHome, the same key EncodingTypes uses but with its
 * own value name. ToBytes and FromBytes convert the list to and from bytes, and SaveToRegistry and
 * LoadFromRegistry move those bytes to and from the registry. Two lists are equal when they have
 * the same count and each item of the left one is present in the right one, regardless of order.
 */
namespace WiSeVNC.Service.Helpers
{
    using Server.Helpers;

    using DaldaLia.Data;
    using DaldaLia.Windows;

    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    using System.Runtime.Serialization.Formatters.Binary;

    using WiSeVNC.Library.Helpers;

    /// <summary>Default security type collections.</summary>
    [Serializable]
    [DebuggerTypeProxy (typeof (SecurityType))]
    public sealed class SecurityTypes
        : ListBase<SecurityType>
    {
        /// <summary>Default constructor.</summary>
        public SecurityTypes ()
        {
        }

        #region MEMBERS

        /// <summary>
        /// Shared by all instances; the same formatter both writes and reads the stored bytes.
        /// </summary>
        private static BinaryFormatter formatter = new BinaryFormatter ();

        internal const string SECURITY_TYPES = "SecurityTypes";

        #endregion

        public static bool operator == (SecurityTypes obj1, SecurityTypes obj2)
        {
            if ((object) obj1 == null && (object) obj2 == null)
                return true;

            if ((object) obj1 == null || (object) obj2 == null)
                return false;

            // A size mismatch ends the comparison early; with equal sizes, each left item is
            // checked through IsPresent, so [X, Y] and [Y, X] compare equal.
            if (obj1.Count != obj2.Count)
                return false;

            foreach (var e in obj1)
                if (!obj2.IsPresent (e))
                    return false;

            return true;
        }

        public static bool operator != (SecurityTypes obj1, SecurityTypes obj2)
            => !(obj1 == obj2);

        public override int GetHashCode () => base.GetHashCode ();

        public override bool Equals (object obj)
        {
            var other = obj as SecurityTypes;

            // Anything that is null or not a SecurityTypes is unequal; for a SecurityTypes the ==
            // operator compares contents.
            if (other == null)
                return false;

            // return true if the fields match:
            return other == this;
        }

        /// <summary>
        /// True when Find returns an element that equals type by the == of SecurityType.
        /// </summary>
        public bool IsPresent (SecurityType type)
            => Find (x => x == type) == type;

        public byte[] ToBytes ()
        {
            byte[] result = new byte[0];

            using (MemoryStream stream = new MemoryStream ())
            {
                formatter.Serialize (stream, this);
                result = stream.ToArray ();
            }

            return result;
        }

        public void FromBytes (byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream (bytes))
            {
                // Deserialization and the cast finish before Clear, so a failed read throws and
                // the existing items stay in place.
                SecurityTypes collection = (SecurityTypes) formatter.Deserialize (stream);

                this.Clear ();

                foreach (var item in collection)
                    this.Add (item);
            }
        }

        internal void LoadFromRegistry ()
        {
            DaldaLia.Windows.Registry key = null;

            try
            {
                key = DaldaLia.Windows.Registry.LocalMachine.Default.OpenSubKey (Constants.RegAppHome);

                // If the key or the SECURITY_TYPES value is absent, or the value is not a byte
                // array, nothing is loaded and the list keeps its items.
                if (key != null)
                {
                    var obj = key.GetValue (SECURITY_TYPES) as byte[];

                    if (obj != null)
                        this.FromBytes (obj);
                }
            }
            finally
            {
                // Runs whether loading succeeded or threw, so the key is always closed here.
                if (key != null)
                {
                    key.Close (); key = null;
                }
            }
        }

        internal void SaveToRegistry ()
        {
            DaldaLia.Windows.Registry key = null;

            try
            {
                // CreateSubKey is called here, where loading only opens the key, and the
                // serialized list is written as a binary value named by SECURITY_TYPES.
                key = DaldaLia.Windows.Registry.LocalMachine.Default.CreateSubKey (Constants.RegAppHome);

                if (key != null)
                    key.SetValue (SECURITY_TYPES, this.ToBytes (), DataType.Binary);
            }
            finally
            {
                if (key != null)
                {
                    key.Close (); key = null;
                }
            }
        }
    }
}
