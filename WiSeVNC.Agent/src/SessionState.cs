using System;

/// <summary>
/// The pixel state of the session whose update thread is encoding: the pixel writers ask it
/// whether pixels need translating (aiy: no, the format is standard) and whether they are
/// written big-endian (aiw).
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

    internal static SessionState alp()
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

    internal bool aiy()
    {
        return session.pixelFormat.IsStandard();
    }

    internal bool aiw()
    {
        return session.pixelFormat.BigEndian;
    }
}
