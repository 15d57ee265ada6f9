using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using WiSeVNC.Agent.Views;
using WiSeVNC.Agent.WcfProxy;

/// <summary>
/// The service's calls back to the agent: a message for the user, and changed master data.
/// </summary>
internal sealed class RegistrationCallback : IServiceCallback
{
    private readonly AgentContext agent;
    private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

    public RegistrationCallback(AgentContext agent)
    {
        this.agent = agent;
    }

    /// <summary>
    /// Shows the message in a MsgBoxWindow on the thread that registered (the agent's main
    /// thread, which pumps the window messages).
    /// </summary>
    public void ShowMessage(string message)
    {
        dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<string>(Show), message);
    }

    public void MasterDataChanged()
    {
        agent.GetMasterDataSession().LoadMasterData();
    }

    /// <summary>
    /// The WPF window is named here alone, so the callback itself runs where WPF is missing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void Show(string message)
    {
        new MsgBoxWindow(message).Show();
    }
}
