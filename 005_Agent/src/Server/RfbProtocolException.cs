using System;
using WiSeVNC.Agent.VNC.Common;

/// <summary>
/// Ends an RFB session; its type is the reason sent to the viewer when the protocol has room for
/// one.
/// </summary>
internal sealed class RfbProtocolException : Exception
{
    internal RfbProtocolException(RfbProtocolExceptionType type)
        : base(type.ToString())
    {
    }
}
