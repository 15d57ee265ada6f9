/*
 * Holds a list of RfbEncodingType values and converts it to and from bytes with a BinaryFormatter
 * whose binder admits only the element type, its array and a generic list of it. Callers add,
 * remove and query entries, and the == operator compares two instances by membership. Serialize
 * and Deserialize exchange the whole list at once, and Deserialize replaces whatever the instance
 * held.
 */
namespace WiSeVNC.Agent.VNC.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;

    [Serializable]
    public sealed class RfbEncodingTypes
    {
        private List<RfbEncodingType> encodingtypes = new List<RfbEncodingType>();

        public RfbEncodingTypes()
        {
            this.encodingtypes = new List<RfbEncodingType>();
        }

        public RfbEncodingTypes(RfbEncodingType[] ts)
        {
            this.encodingtypes = new List<RfbEncodingType>(ts);
        }


        /// <summary>
        /// Shared by all instances; its binder is consulted for each type name read during
        /// Deserialize.
        /// </summary>
        private static BinaryFormatter formatter = new BinaryFormatter { Binder = new EncodingTypesBinder() };

        /// <summary>
        /// Hands out the internal list itself, so changes made through the returned list show up in
        /// this object.
        /// </summary>
        public static implicit operator List<RfbEncodingType>(RfbEncodingTypes ets)
        {
            if (ets == null)
            {
                throw new ArgumentNullException("ets");
            }
            return ets.encodingtypes;
        }

        /// <summary>
        /// Order is ignored: both counts must match and every entry of each side must appear in the
        /// other, so {A,A,B} and {A,B,B} compare equal because both counts are 3 and each holds A
        /// and B.
        /// </summary>
        public static bool operator ==(RfbEncodingTypes ets1, RfbEncodingTypes ets2)
        {
            if (((object)ets1 == null) && ((object)ets2 == null))
            {
                return true;
            }
            if (((object)ets1 == null) || ((object)ets2 == null))
            {
                return false;
            }
            if (ets1.GetCount() != ets2.GetCount())
            {
                return false;
            }
            foreach (RfbEncodingType t in ets1)
            {
                if (!ets2.Contains(t))
                {
                    return false;
                }
            }
            foreach (RfbEncodingType t2 in ets2)
            {
                if (!ets1.Contains(t2))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator !=(RfbEncodingTypes ets1, RfbEncodingTypes ets2)
        {
            return !(ets1 == ets2);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public void Add(RfbEncodingType et)
        {
            this.encodingtypes.Add(et);
        }

        public void Remove(RfbEncodingType et)
        {
            this.encodingtypes.Remove(et);
        }

        public bool Contains(RfbEncodingType et)
        {
            // Matches with the element type's == operator rather than List.Contains.
            return this.encodingtypes.Exists(delegate(RfbEncodingType arg) {
                return arg == et;
            });
        }

        public void Clear()
        {
            this.encodingtypes.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return this.encodingtypes.GetEnumerator();
        }

        public byte[] Serialize()
        {
            byte[] buffer = new byte[0];
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, this.encodingtypes);
                buffer = stream.ToArray();
            }
            return buffer;
        }

        /// <summary>
        /// The field is assigned only after Deserialize returns, so a rejected or malformed payload
        /// throws and leaves the old entries in place.
        /// </summary>
        public void Deserialize(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                this.encodingtypes = (List<RfbEncodingType>) formatter.Deserialize(stream);
            }
        }

        public int GetCount()
        {
            return this.encodingtypes.Count;
        }

        private sealed class EncodingTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                string elementName = typeof(RfbEncodingType).FullName;
                string listPrefix = "System.Collections.Generic.List`1[[" + elementName + ",";
                // The comma after the element name ends the first generic argument in the list's
                // type name, so a list of a type whose name merely starts with the element name is
                // not accepted.
                if ((typeName == elementName) || (typeName == elementName + "[]") || ((typeName != null) && typeName.StartsWith(listPrefix, StringComparison.Ordinal)))
                {
                    // Null lets the formatter resolve the name through its default lookup.
                    return null;
                }
                // Any other type name in the stream aborts deserialization.
                throw new SerializationException("Type not allowed: " + typeName);
            }
        }
    }
}
