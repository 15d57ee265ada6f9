using System;

/// <summary>
/// Base of the agent's objects that own managed resources: Dispose runs Dispose(true) once and
/// leaves out the finalizer.
/// </summary>
internal abstract class ManagedDisposable : IDisposable
{
    protected ManagedDisposable()
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(Boolean disposing)
    {
    }
}
