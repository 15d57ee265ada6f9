using System;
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

    public void ShowMessage(string message)
    {
        dispatcher.BeginInvoke(new Action(() => new MsgBoxWindow(message).Show()));
    }

    public void MasterDataChanged()
    {
        agent.GetMasterDataSession().LoadMasterData();
    }
}
