/// <summary>
/// The VNC server's log texts.
/// </summary>
internal static class Audit
{
    internal static class MESSAGES
    {
        internal const string SUPPORTED_BPP = "Only 8, 16 and 32 bits per pixel are supported.";
        internal const string UPDATING_SCREEN = "Updating the screen failed: ";
        internal const string UPDATE_STATS = "{0}: {1} bytes, encoded in {2} ms, written in {3} ms.";
    }
}

/// <summary>
/// The server options that an UpdateOptions message switches on or off.
/// </summary>
internal enum OptionKind : uint
{
    DisableWallpaper = 1,
    DisableAeroGlass = 2,
    SetStats = 3
}
