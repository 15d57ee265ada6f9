using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Threading;
using DaldaLia.Data;
using DaldaLia.Net.NetFw;
using DaldaLia.Windows;
using WiSeVNC.Agent.Views;
using WiSeVNC.Agent.WcfProxy;

/// <summary>
/// The agent's main loop: it connects the agent to the service, shows its dashboard, lets the
/// VNC server listen (through the firewall where UseFirewall says so), asks the local user about
/// new viewers and pumps the window messages until Quit.
/// </summary>
internal sealed class AcceptanceService
{
    private const uint WM_CLOSE = 0x0010;
    private static readonly AcceptanceService instance = new AcceptanceService();
    private Dispatcher dispatcher;
    private DispatcherFrame frame;
    private volatile bool started;

    private AcceptanceService()
    {
    }

    public static AcceptanceService GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Runs the agent until Quit is called.
    /// </summary>
    public void Run(AgentContext agent)
    {
        // Made first, so a Quit from a fault handler during Connect or Register ends the frame.
        dispatcher = Dispatcher.CurrentDispatcher;
        frame = new DispatcherFrame();
        agent.GetMasterDataSession().Connect();
        agent.GetServiceRegistration().Register();
        agent.SetUserInterfaceStarted(true);
        TrayView view = null;
        string rule = null;
        try
        {
            view = new TrayView(agent);
            ServerData settings = agent.GetMasterDataSession().GetServerData();
            if (settings.IsEnabled)
            {
                rule = OpenFirewall(settings);
                agent.GetVncServer().Start();
            }
            started = true;
            Dispatcher.PushFrame(frame);
        }
        finally
        {
            started = false;
            agent.SetUserInterfaceStarted(false);
            agent.GetVncServer().Stop();
            CloseFirewall(rule);
            if (view != null)
            {
                view.Dispose();
            }
        }
    }

    /// <summary>
    /// With UseFirewall set, lets the server's TCP port in through a firewall rule of the agent's
    /// own and returns its name for CloseFirewall; otherwise returns null.
    /// </summary>
    private static string OpenFirewall(ServerData settings)
    {
        if (!settings.UseFirewall)
        {
            Log.Info(Strings.FirewallIgnored);
            return null;
        }
        string name = Strings.ProductName;
        NetFwPolicy2 policy = new NetFwPolicy2();
        NetFwRule rule = new NetFwRule();
        try
        {
            rule.Name = name;
            rule.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
            rule.LocalPorts = settings.Port.ToString(CultureInfo.InvariantCulture);
            rule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
            rule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            rule.Enabled = true;
            policy.Rules.Add(rule);
            Log.Info(Strings.FirewallOpened);
            return name;
        }
        finally
        {
            rule.Dispose();
            policy.Dispose();
        }
    }

    private static void CloseFirewall(string rule)
    {
        if (rule != null)
        {
            NetFwPolicy2 policy = new NetFwPolicy2();
            try
            {
                policy.Rules.Remove(rule);
                Log.Info(Strings.FirewallClosed);
            }
            finally
            {
                policy.Dispose();
            }
        }
    }

    public bool IsUserInterfaceStarted()
    {
        return started;
    }

    /// <summary>
    /// Ends Run; a window handle given is closed first.
    /// </summary>
    public void Quit(IntPtr hWnd)
    {
        if (hWnd != IntPtr.Zero)
        {
            PostMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }
        if (frame != null)
        {
            frame.Continue = false;
        }
    }

    /// <summary>
    /// Asks the local user whether the viewer may see the screen, waiting at most the timeout in
    /// seconds.
    /// </summary>
    public AcceptanceResult AskUser(string session, int timeout)
    {
        return (AcceptanceResult)dispatcher.Invoke(new Func<AcceptanceResult>(() =>
        {
            // The window goes beside the taskbar corner of the working area.
            System.Drawing.Rectangle area = Screen.PrimaryScreen.WorkingArea;
            AskUserWindow window = new AskUserWindow(session, new RECT(area.Right, area.Bottom, area.Right + area.Left, area.Bottom + area.Top), timeout);
            window.ShowDialog();
            return window.GetResult();
        }));
    }

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
}
