using System;
using WiSeVNC.Agent.VNC.Common;

/// <summary>
/// Ends an RFB session; its type names why (the viewer gets the matching Strings text when the
/// protocol has room for a reason).
/// </summary>
internal sealed class RfbProtocolException : Exception
{
    internal RfbProtocolException(RfbProtocolExceptionType type)
        : base(type.ToString())
    {
    }
}
