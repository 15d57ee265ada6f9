using System;

namespace DaldaLia.Net.UPnP
{
    [Serializable]
    public class UPnPException : Exception
    {
        public UPnPException(string message)
            : base(message)
        {
        }
    }
}
