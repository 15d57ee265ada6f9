/*
 * An exception type with message and inner-exception constructors, plus a private serialization
 * constructor that restores its state through the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace DaldaLia.Windows
{
    [Serializable]
    public sealed class ServiceManagerException : Exception
    {
        public ServiceManagerException()
        {
        }

        public ServiceManagerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Private suits a sealed class; the serializer locates this constructor by reflection.
        /// </summary>
        private ServiceManagerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ServiceManagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
