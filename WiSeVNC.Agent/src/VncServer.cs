using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DaldaLia.Windows;
using WiSeVNC.Agent.VNC.Common;
using WiSeVNC.Agent.WcfProxy;

/// <summary>
/// The agent's VNC server: it listens on the Port setting and serves each viewer, or a viewer
/// that the agent connected to itself, in a session of its own.
/// </summary>
internal sealed class VncServer : IDisposable
{
    private readonly MasterDataSession masterData;
    private readonly ServiceRegistration registration;
    private readonly SessionManager sessions = new SessionManager();
    private TcpListener listener;
    private int count;

    internal VncServer(MasterDataSession masterData, ServiceRegistration registration)
    {
        this.masterData = masterData;
        this.registration = registration;
    }

    internal MasterDataSession GetMasterDataSession()
    {
        return masterData;
    }

    internal ServiceRegistration GetServiceRegistration()
    {
        return registration;
    }

    internal SessionManager GetSessionManager()
    {
        return sessions;
    }

    /// <summary>
    /// Starts listening on every address at the Port setting.
    /// </summary>
    internal void Start()
    {
        listener = new TcpListener(IPAddress.Any, masterData.GetServerData().Port);
        listener.Start();
        new Thread(Listen) { IsBackground = true }.Start(listener);
    }

    /// <summary>
    /// Stops listening and ends every session.
    /// </summary>
    internal void Stop()
    {
        TcpListener current = listener;
        listener = null;
        if (current != null)
        {
            current.Stop();
        }
        foreach (ClientSession session in sessions.GetSessions())
        {
            session.Stop();
        }
    }

    public void Dispose()
    {
        Stop();
    }

    /// <summary>
    /// Serves a viewer over a connection that is already open.
    /// </summary>
    public void AcceptClient(Stream stream)
    {
        AcceptClient(stream, "#" + Interlocked.Increment(ref count));
    }

    private void AcceptClient(Stream stream, string name)
    {
        ClientSession session = new ClientSession(this, stream, name);
        sessions.Add(session);
        new Thread(session.Run) { IsBackground = true, Name = name }.Start();
    }

    private void Listen(object state)
    {
        TcpListener current = (TcpListener)state;
        try
        {
            while (true)
            {
                TcpClient client = current.AcceptTcpClient();
                client.NoDelay = true;
                AcceptClient(client.GetStream(), client.Client.RemoteEndPoint.ToString());
            }
        }
        catch (Exception ex)
        {
            // Stop ends the listener, and with it this loop.
            if (current == listener) Log.AuditError(ex);
        }
    }
}

/// <summary>
/// The server's sessions, and the SharingRule between them.
/// </summary>
internal sealed class SessionManager
{
    private readonly List<ClientSession> sessions = new List<ClientSession>();

    internal IEnumerable<ClientSession> GetSessions()
    {
        lock (sessions)
        {
            return sessions.ToArray();
        }
    }

    internal void Add(ClientSession session)
    {
        lock (sessions)
        {
            sessions.Add(session);
        }
    }

    /// <summary>
    /// Takes the session out.
    /// </summary>
    internal void Remove(ClientSession session)
    {
        lock (sessions)
        {
            sessions.Remove(session);
        }
    }

    /// <summary>
    /// Applies the SharingRule to a session that starts beside active ones: RefuseNew refuses
    /// it, DisconnectExisting ends the others, KeepExisting keeps them unless the viewer asked
    /// not to share.
    /// </summary>
    internal void Share(ClientSession session, bool shared, SharingRule rule)
    {
        ClientSession[] others = GetSessions().Where(s => s != session && s.IsActive()).ToArray();
        if (others.Length > 0 && rule == SharingRule.RefuseNew)
        {
            throw new RfbProtocolException(RfbProtocolExceptionType.SharingRuleFailed);
        }
        if (rule == SharingRule.DisconnectExisting || !shared)
        {
            Array.ForEach(others, s => s.Stop());
        }
    }
}
