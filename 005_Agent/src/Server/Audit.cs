/// <summary>
/// The VNC server's log texts.
/// </summary>
internal static class Audit
{
    internal static class MESSAGES
    {
        internal const string SUPPORTED_BPP = "Only 8, 16 and 32 bits per pixel are supported.";
        internal const string UPDATING_SCREEN = "Updating the screen failed: ";
        internal const string SESSION_STARTED = "VNC session started for {0}.";
        internal const string SESSION_ENDED = "VNC session ended for {0}.";
        internal const string SESSION_REFUSED = "VNC session refused for {0}: {1}.";
        internal const string UPDATE_STATS = "{0}: {1} bytes, encoded in {2} ms, written in {3} ms.";
    }
}

/// <summary>
/// The server options that an UpdateOptions message switches on or off.
/// </summary>
internal enum OptionKind : uint
{
    SetPixelsFillBits = 1,
    SetPixelTimings = 2,
    SetStats = 3
}
