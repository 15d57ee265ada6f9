/*
 * Reasons an RFB session can end; RfbProtocolException uses the member name itself as its message
 * text.
 */
namespace WiSeVNC.Agent.VNC.Common
{
    public enum RfbProtocolExceptionType
    { 
        /// <summary>
        /// Zero, the enum's default value.
        /// </summary>
        Undefined,
        ServiceDisabled,
        NoScreenCaptured,
        AuthenticationFailed,
        CaptureProcessingFailed,
        CursorProcessingFailed,
        UserAcceptanceFailed,
        SharingRuleFailed,
        UnsupportedEncodingType,
        UnsupportedAuthenticationType,
        UnsupportedInputKey,
        Drawingfailed,
        TrialExpired
    };
}
