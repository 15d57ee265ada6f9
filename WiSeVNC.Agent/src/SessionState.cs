using System;

/// <summary>
/// The pixel state of the session whose update thread is encoding: the pixel writers ask it
/// whether pixels need translating (IsStandardFormat: no) and whether they are
/// written big-endian (IsBigEndian).
/// </summary>
internal sealed class SessionState
{
    [ThreadStatic]
    private static SessionState current;

    private readonly EncodingSession session;

    internal SessionState(EncodingSession session)
    {
        this.session = session;
    }

    internal static SessionState Current()
    {
        return current;
    }

    /// <summary>
    /// Makes this the state of the calling thread.
    /// </summary>
    internal void Enter()
    {
        current = this;
    }

    internal bool IsStandardFormat()
    {
        return session.pixelFormat.IsStandard();
    }

    internal bool IsBigEndian()
    {
        return session.pixelFormat.BigEndian;
    }
}
