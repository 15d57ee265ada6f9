/*
 * Forwards messages and master-data change notices to one client callback and lets only one call
 * through at a time. Each Forward waits up to 10 milliseconds on a gate that starts open. If
 * another call still holds the gate, it returns without forwarding. Communication failures from
 * the callback are swallowed, so a dropped client does not throw to the caller.
 */
#region Using directives


#endregion

internal sealed class SerializedForwarder
{
    #region Properties
    private readonly IClientCallback _callback;

    private readonly System.Threading.AutoResetEvent _gate = new System.Threading.AutoResetEvent(true);

    #endregion

    #region Constructors
    public SerializedForwarder(IClientCallback callback)
    {
        _callback = callback;
    }
    #endregion

    #region Methods
    public void Forward(string message)
    {
        /* Protect against multiple invocations */
        try
        {
            // A call that finds the gate closed for 10 ms drops its message instead of queuing it.
            if (_gate.WaitOne(10) == false)
            {
                return;
            }

            _gate.Reset();
            try
            {
                _callback.ShowMessage(message);
            }
            finally
            {
                // Reopens the gate even when the callback throws, before any
                // CommunicationException is caught.
                _gate.Set();
            }
        }
        catch (System.ServiceModel.CommunicationException)
        {
            /* Ignored */
        }
    }

    public void Forward()
    {
        /* Protect against multiple invocations */
        try
        {
            if (_gate.WaitOne(10) == false)
            {
                return;
            }

            _gate.Reset();
            try
            {
                _callback.MasterDataChanged();
            }
            finally
            {
                _gate.Set();
            }
        }
        catch (System.ServiceModel.CommunicationException)
        {
            /* Ignored */
        }
    }

    public IClientCallback GetTarget()
    {
        return _callback;
    }
    #endregion
}
