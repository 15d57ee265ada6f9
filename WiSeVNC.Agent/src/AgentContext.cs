using System;
using System.Globalization;

/// <summary>
/// The agent: its command line, its master data session, its registration with the service and
/// its VNC server. Arguments: /uri:&lt;base address of the service&gt; and /timeout:&lt;seconds&gt;.
/// </summary>
internal sealed class AgentContext : ManagedDisposable
{
    private readonly string uriBase = "net.tcp://localhost";
    private readonly int serviceTimeout = 30;
    private readonly MasterDataSession masterData;
    private readonly ServiceRegistration registration;
    private readonly VncServer server;
    private volatile bool userInterfaceStarted;

    public AgentContext(string[] args)
    {
        foreach (string arg in args)
        {
            if (arg.StartsWith("/uri:", StringComparison.OrdinalIgnoreCase))
            {
                uriBase = arg.Substring(5);
            }
            else if (arg.StartsWith("/timeout:", StringComparison.OrdinalIgnoreCase))
            {
                serviceTimeout = Int32.Parse(arg.Substring(9), CultureInfo.InvariantCulture);
            }
        }
        masterData = new MasterDataSession(this);
        registration = new ServiceRegistration(this);
        server = new VncServer(masterData, registration);
    }

    public MasterDataSession GetMasterDataSession()
    {
        return masterData;
    }

    public ServiceRegistration GetServiceRegistration()
    {
        return registration;
    }

    public VncServer GetVncServer()
    {
        return server;
    }

    /// <summary>
    /// True while the agent runs connected to the service.
    /// </summary>
    public bool IsUserInterfaceStarted()
    {
        return userInterfaceStarted;
    }

    public void SetUserInterfaceStarted(bool value)
    {
        userInterfaceStarted = value;
    }

    public string GetUriBase()
    {
        return uriBase;
    }

    public int GetServiceTimeout()
    {
        return serviceTimeout;
    }

    protected override void Dispose(Boolean disposing)
    {
        if (disposing)
        {
            server.Dispose();
            registration.Dispose();
            masterData.Dispose();
        }
    }
}
