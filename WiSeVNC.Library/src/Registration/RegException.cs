using System;
using System.Globalization;

namespace WiSeVNC.Library.Registration
{
    /// <summary>
    /// A licence failure; ErrorCode tells which: 1030 untrusted save, 1040 save failed, 1090 no
    /// install marker, 1100 MAC address mismatch.
    /// </summary>
    public sealed class RegException : Exception
    {
        private readonly int errorCode;

        public RegException(int code)
            : base(String.Format(CultureInfo.InvariantCulture, "Registration error {0}.", code))
        {
            errorCode = code;
        }

        public int ErrorCode
        {
            get { return errorCode; }
        }
    }
}
