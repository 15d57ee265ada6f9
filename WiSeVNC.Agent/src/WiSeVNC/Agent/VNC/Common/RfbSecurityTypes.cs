/*
 * Holds a list of SecurityType values and lets callers add, remove, find and test members, then
 * turns the list into bytes and back with one shared BinaryFormatter. That formatter's binder
 * limits which types deserialization will build. The == operator compares contents, while Equals
 * and GetHashCode keep reference identity, so the two can disagree on the same pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using WiSeVNC.Agent.WcfProxy;

namespace WiSeVNC.Agent.VNC.Common
{
    [SerializableAttribute]
    public sealed class RfbSecurityTypes : IEnumerable
    {
        #region --- variables ---
        /// <summary>
        /// Backing list; LoadBytes swaps in a new instance, and the implicit conversion hands out
        /// this same reference.
        /// </summary>
        private List<SecurityType> securitytypes;
        #endregion

        #region --- constructor ---
        public RfbSecurityTypes()
        {
            this.securitytypes = new List<SecurityType>();
        }

        public RfbSecurityTypes( SecurityType[] securitytypes )
        {
            // Copies the array into a new list, so later changes to the array do not reach this
            // instance.
            this.securitytypes = new List<SecurityType>( securitytypes );
        }
        #endregion

        #region --- methods ---
        /// <summary>
        /// Static and shared by ToBytes and LoadBytes; the binder is what limits the types
        /// LoadBytes will accept.
        /// </summary>
        static BinaryFormatter formatter = new BinaryFormatter() { Binder = new SecurityTypesBinder() };

        private sealed class SecurityTypesBinder : SerializationBinder
        {
            public override Type BindToType( string assemblyName, string typeName )
            {
                Type type = Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName ), false );
                // Accepts List<SecurityType> itself or any type from the assembly defining
                // SecurityType; a name that fails to resolve gives null and also falls through to
                // the exception.
                if ( type != null && ( type == typeof( List<SecurityType> ) || type.Assembly == typeof( SecurityType ).Assembly ) )
                {
                    return type;
                }
                throw new SerializationException( "Unexpected type: " + typeName );
            }
        }

        #region --- operators ---
        public static implicit operator List<SecurityType>( RfbSecurityTypes securitytypes )
        {
            // Returns the internal list rather than a copy, so changes made through it change this
            // instance.
            return securitytypes.securitytypes;
        }

        /// <summary>
        /// Null equals only null; otherwise counts must match and each side must contain every
        /// element of the other. Example: {A, A, B} against {A, B, B} has count 3 on both sides and
        /// passes both containment loops, so it is equal.
        /// </summary>
        public static bool operator ==( RfbSecurityTypes lhs, RfbSecurityTypes rhs )
        {
            if ( ( (System.Object)lhs == null ) && ( (System.Object)rhs == null ) )
            {
                return true;
            }
            if ( ( (System.Object)lhs == null ) || ( (System.Object)rhs == null ) )
            {
                return false;
            }
            if ( lhs.GetCount() != rhs.GetCount() )
            {
                return false;
            }
            foreach ( SecurityType x in lhs )
            {
                if ( !rhs.Contains( x ) )
                {
                    return false;
                }
            }
            foreach ( SecurityType x in rhs )
            {
                if ( !lhs.Contains( x ) )
                {
                    return false;
                }
            }

            return true;
        }

        public static bool operator !=( RfbSecurityTypes lhs, RfbSecurityTypes rhs )
        {
            return !( lhs == rhs );
        }
        #endregion

        #region --- override ---
        /// <summary>
        /// Reference based, like Equals, so two instances that == calls equal can still hash
        /// differently.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals( object obj )
        {
            return base.Equals( obj );
        }
        #endregion

        #region --- implement IEnumerable ---
        public System.Collections.IEnumerator GetEnumerator()
        {
            return ( (System.Collections.IEnumerable)this.securitytypes ).GetEnumerator();
        }
        #endregion
        #region --- Add ---
        public void Add( WcfProxy.SecurityType securitytype )
        {
            this.securitytypes.Add( securitytype );
        }
        #endregion

        #region --- Remove ---
        public void Remove( WcfProxy.SecurityType securitytype )
        {
            this.securitytypes.Remove( securitytype );
        }
        #endregion

        #region --- Find ---
        public WcfProxy.SecurityType Find( Predicate<WcfProxy.SecurityType> match )
        {
            return this.securitytypes.Find( match );
        }
        #endregion

        #region --- Contains ---
        public Boolean Contains( WcfProxy.SecurityType securitytype )
        {
            // True when any element compares == to the argument.
            return this.securitytypes.Exists( delegate( WcfProxy.SecurityType other ) { return (WcfProxy.SecurityType)other == (WcfProxy.SecurityType)securitytype; } )
                ? true
                : false;
        }

        public int IndexOf( WcfProxy.SecurityType securitytype )
        {
            // Uses the list's default equality and returns -1 when the value is absent.
            return this.securitytypes.IndexOf( (WcfProxy.SecurityType)securitytype );
        }
        #endregion

        #region --- Clear ---
        public void Clear()
        {
            this.securitytypes.Clear();
        }
        #endregion

        #region --- ToBytes ---
        public Byte[] ToBytes()
        {
            Byte[] data = new Byte[ 0 ];

            using ( MemoryStream ms = new MemoryStream() )
            {
                // Writes the whole list, not this wrapper, so LoadBytes must read back a
                // List<SecurityType>.
                formatter.Serialize( ms, (List<WcfProxy.SecurityType>)this.securitytypes );
                data = ms.ToArray();
            }

            return data;
        }
        #endregion

        #region --- LoadBytes ---
        public void LoadBytes( Byte[] data )
        {
            using ( MemoryStream ms = new MemoryStream( data ) )
            {
                // The field is assigned only after Deserialize returns, so a
                // SerializationException from the binder or the cast leaves the current list in
                // place.
                this.securitytypes = (List<WcfProxy.SecurityType>)formatter.Deserialize( ms );
            }
        }
        #endregion

        #region --- GetCount ---
        public Int32 GetCount()
        {
            return this.securitytypes.Count;
        }
        #endregion
        #endregion
    }
}
