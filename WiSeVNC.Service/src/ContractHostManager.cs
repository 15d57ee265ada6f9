/*
 * Hosts the WCF service contract behind one shared instance. The address starts from a built-in
 * default, may be replaced from command-line arguments, and is read only when Start builds the
 * ServiceHost. Start creates the host, adds the master-data and service-contract endpoints, hooks
 * audit logging to its open and close events and opens it. Stop disposes the manager, which closes
 * or aborts the host. ApplyArguments must run before Start for a new address to be used.
 */
#region Using directives

using System;
using System.ServiceModel;
using WiSeVNC.Service.WCF;
using DaldaLia.Windows;

#endregion

internal sealed class ContractHostManager : IDisposable
{
    #region Members
    /// <summary>
    /// Null until Start runs, and null again after Close runs with disposing true.
    /// </summary>
    private ServiceHost _serviceHost;
    private bool _disposed;
    private string _baseAddress;
    #endregion

    #region Constructor
    private ContractHostManager()
    {
        this.SetAddress(StringDecoder.Decode(2117031817));
    }

    /// <summary>
    /// Created eagerly during type initialisation, so the default address is already set before any
    /// caller can reach GetInstance.
    /// </summary>
    private static ContractHostManager _contractHostManager = new ContractHostManager();

    internal static ContractHostManager GetInstance()
    {
        return _contractHostManager;
    }

    /// <summary>
    /// The finalizer passes false, so it only marks the manager disposed and leaves the host
    /// untouched.
    /// </summary>
    ~ContractHostManager()
    {
        this.Close(false);
    }

    public void Dispose()
    {
        this.Close(true);
        System.GC.SuppressFinalize(this);
    }
    #endregion

    #region Methods

    /// <summary>
    /// After the first call, every later call does nothing, whatever the value of disposing.
    /// </summary>
    public void Close(bool disposing)
    {
        // Check to see if Dispose has already been called.
        if (!this._disposed)
        {
            // If disposing is true, dispose all managed resources.
            if (disposing)
            {
                /* Other service-level clean up */
                if (_serviceHost != null)
                {
                    // A faulted host cannot be closed, only aborted.
                    if (_serviceHost.State == CommunicationState.Faulted)
                        _serviceHost.Abort();
                    else
                        _serviceHost.Close();
                    _serviceHost = null;
                }
            }

            // Indicate Dispose() was called.
            _disposed = true;
        }
    }

    public void Start()
    {
        Log.AuditInfo(String.Format(StringDecoder.Decode(2117031871), this.GetAddress()));
        Uri baseAddress = new Uri(String.Format(StringDecoder.Decode(2117031749), this.GetAddress()));
        _serviceHost = new ServiceHost(typeof(WiSeVNC.Service.WCF.Contract), baseAddress);

        /* Don't add WindowsGroups to identity */
        _serviceHost.Credentials.WindowsAuthentication.IncludeWindowsGroups = false;
        // Endpoints are added after the credentials are set and before Open, because an opened
        // host cannot take new endpoints.
        WiSeVNC.Service.WCF.Contract.AddMasterDataEndpoint(ref _serviceHost, baseAddress);
        WiSeVNC.Service.WCF.Contract.AddServiceContractEndpoint(ref _serviceHost, baseAddress);

        _serviceHost.Opened += new EventHandler(ServiceHostOpened);
        _serviceHost.Closed += new EventHandler(ServiceHostClosed);

        _serviceHost.Open();
    }

    public void Stop()
    {
        Dispose();
    }

    /// <summary>
    /// Each matching argument overwrites the address in turn, so when several match, the last one
    /// that succeeds wins.
    /// </summary>
    public void ApplyArguments(string[] args)
    {
        foreach (string arg in args)
        {
            if (arg.StartsWith(StringDecoder.Decode(2117031777), StringComparison.OrdinalIgnoreCase))
            {
                // Any failure leaves the address unchanged, for example an argument without '=' or
                // a current address without ':'.
                try
                {
                    // Only the text between the first and second '=' is taken as the new address.
                    string[] par = arg.Split(new char[] { '=' });
                    if (par[1].IndexOf(':') == -1)
                    {
                        // A value without a port keeps the current port: with a current address of
                        // host:8000 and a value of other, the result is other:8000.
                        string[] address = this.GetAddress().Split(new char[] { ':' });
                        par[1] = par[1] + ":" + address[1];
                    }
                    this.SetAddress(par[1]);
                }
                catch
                {
                    /* Ignored */
                }
            }
        }
    }

    public string GetAddress()
    {
        return this._baseAddress;
    }

    public void SetAddress(string baseAddress)
    {
        this._baseAddress = baseAddress;
    }

    private void ServiceHostOpened(object sender, EventArgs e)
    {
        Log.AuditInfo(String.Format(StringDecoder.Decode(2117031790), this.GetAddress()));
    }

    private void ServiceHostClosed(object sender, EventArgs e)
    {
        Log.AuditInfo(String.Format(StringDecoder.Decode(2117031734), this.GetAddress()));
    }
    #endregion
}
