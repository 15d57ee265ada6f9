using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using DaldaLia.Data;
using DaldaLia.Windows;
using WiSeVNC.Agent.VNC.Common;
using WiSeVNC.Agent.WcfProxy;
using WiSeVNC.Library.Streams;

/// <summary>
/// One viewer's RFB session (protocol 3.3, 3.7 and 3.8): the handshake, then the viewer's
/// messages on the session's thread and its frame updates on a thread of their own.
/// </summary>
internal sealed class ClientSession : EncodingSession
{
    private const int PollInterval = 100;

    private readonly VncServer server;
    private readonly Stream stream;
    private readonly string name;
    private volatile bool stopped;
    private bool active;
    private bool requestPending, requestIncremental;
    private RECT requestArea;
    private byte buttons;

    internal ClientSession(VncServer server, Stream stream, string name)
        : base(server.GetMasterDataSession())
    {
        this.server = server;
        this.stream = stream;
        this.name = name;
        writer = new BigEndianBinaryWriter(new BufferedStream(stream));
        reader = new BigEndianBinaryReader(stream);
    }

    /// <summary>
    /// True once the viewer got its ServerInit.
    /// </summary>
    internal bool IsActive()
    {
        return active && !stopped;
    }

    /// <summary>
    /// Serves the viewer until it leaves or the session is stopped.
    /// </summary>
    internal void Run()
    {
        try
        {
            if (stream.CanTimeout)
            {
                stream.WriteTimeout = Timeout(GetServerData().TimeoutWrite);
                stream.ReadTimeout = Timeout(GetServerData().TimeoutRead);
            }
            Handshake();
            if (stream.CanTimeout) stream.ReadTimeout = System.Threading.Timeout.Infinite;
            new Thread(UpdateLoop) { IsBackground = true, Name = name }.Start();
            while (!stopped)
            {
                ReadMessage();
            }
        }
        catch (RfbProtocolException)
        {
            // The viewer was refused by the protocol; that is no fault to log.
        }
        catch (Exception ex)
        {
            // A viewer that leaves ends its streams; anything else is worth a log entry.
            if (!stopped && !(ex is IOException || ex is ObjectDisposedException))
            {
                Log.AuditError(Log.FindInnerException(ex));
            }
        }
        finally
        {
            Stop();
            server.GetSessionManager().Remove(this);
        }
    }

    /// <summary>
    /// Ends the session: its connection is closed.
    /// </summary>
    public void Stop()
    {
        stopped = true;
        // Closed first: the update loop may hold sync while it writes to a stalled viewer.
        stream.Close();
        lock (sync)
        {
            Monitor.PulseAll(sync);
        }
    }

    private static int Timeout(int seconds)
    {
        return seconds > 0 ? seconds * 1000 : System.Threading.Timeout.Infinite;
    }

    private void Handshake()
    {
        ServerData settings = GetServerData();
        writer.Write(Encoding.ASCII.GetBytes("RFB 003.008\n"));
        writer.Flush();
        string version = Encoding.ASCII.GetString(reader.ReadBytes(12));
        int minor;
        if (!version.StartsWith("RFB 003.", StringComparison.Ordinal) || !version.EndsWith("\n", StringComparison.Ordinal)
            || !Int32.TryParse(version.Substring(8, 3), out minor) || minor < 3)
        {
            throw new RfbProtocolException(RfbProtocolExceptionType.Undefined);
        }
        minor = minor >= 8 ? 8 : minor == 7 ? 7 : 3;

        List<SecurityType> types = GetSecurityTypes(minor);
        RfbProtocolExceptionType refusal = server.GetServiceRegistration().IsExpired() ? RfbProtocolExceptionType.TrialExpired
            : !settings.IsEnabled ? RfbProtocolExceptionType.ServiceDisabled
            : types.Count == 0 ? RfbProtocolExceptionType.UnsupportedAuthenticationType : RfbProtocolExceptionType.Undefined;
        if (refusal != RfbProtocolExceptionType.Undefined)
        {
            if (minor == 3) writer.Write(0u); else writer.Write((byte)0);
            WriteReason(refusal, SecurityType.None);
            throw new RfbProtocolException(refusal);
        }

        SecurityType type = types[0];
        if (minor == 3)
        {
            writer.Write((uint)type);
        }
        else
        {
            writer.Write((byte)types.Count);
            types.ForEach(t => writer.Write((byte)t));
        }
        writer.Flush();
        if (minor > 3)
        {
            type = (SecurityType)reader.ReadByte();
            if (!types.Contains(type)) throw new RfbProtocolException(RfbProtocolExceptionType.UnsupportedAuthenticationType);
        }

        RfbProtocolExceptionType failure = Authenticate(type) ? RfbProtocolExceptionType.Undefined : RfbProtocolExceptionType.AuthenticationFailed;
        if (failure == RfbProtocolExceptionType.Undefined && settings.AskUser && AskUser(settings.TimeoutAcceptance) != AcceptanceResult.Accepted)
        {
            failure = RfbProtocolExceptionType.UserAcceptanceFailed;
        }
        if (type != SecurityType.None || minor == 8)
        {
            writer.Write(failure == RfbProtocolExceptionType.Undefined ? 0u : 1u);
            if (failure != RfbProtocolExceptionType.Undefined && minor == 8) WriteReason(failure, type);
            writer.Flush();
        }
        if (failure != RfbProtocolExceptionType.Undefined) throw new RfbProtocolException(failure);

        bool shared = reader.ReadByte() != 0;
        server.GetSessionManager().Share(this, shared, settings.SharingRule);
        // Active before ServerInit goes out: a viewer that has it may be followed at once by another.
        active = true;

        System.Drawing.Rectangle screen = GetScreen(settings.ScreenRule);
        SetServerPixelFormat();
        byte[] desktop = Encoding.UTF8.GetBytes(Environment.MachineName);
        writer.Write((ushort)screen.Width);
        writer.Write((ushort)screen.Height);
        writer.Write(pixelFormat.Encode());
        writer.Write((uint)desktop.Length);
        writer.Write(desktop);
        writer.Flush();
    }

    /// <summary>
    /// The security types of the SecurityData setting that can be offered, in the order None,
    /// Basic, Windows: VNC authentication only with a password, Windows logon from protocol 3.7 on.
    /// </summary>
    private List<SecurityType> GetSecurityTypes(int minor)
    {
        SecurityData security = masterData.GetSecurityData();
        return new[] { SecurityType.None, SecurityType.Basic, SecurityType.Windows }.Where(t => masterData.HasSecurityType(t) && (
            t == SecurityType.None
            || (t == SecurityType.Basic && security.AuthBasicPassword != null && security.AuthBasicPassword.Length > 0)
            || (t == SecurityType.Windows && minor > 3))).ToList();
    }

    /// <summary>
    /// Sends what is written (the refusal), then the reason: the Strings text of the refusal.
    /// </summary>
    private void WriteReason(RfbProtocolExceptionType reason, SecurityType type)
    {
        writer.Flush();
        byte[] text = Encoding.UTF8.GetBytes(reason == RfbProtocolExceptionType.TrialExpired ? Strings.TrialHasExpired
            : reason == RfbProtocolExceptionType.ServiceDisabled ? Strings.ServiceIsDisabled
            : reason == RfbProtocolExceptionType.UnsupportedAuthenticationType ? Strings.RfbVersionAuthNotSupported
            : reason == RfbProtocolExceptionType.UserAcceptanceFailed ? Strings.SessionAcceptFailed
            : type == SecurityType.Windows ? Strings.UserLogonFailed : Strings.WrongBasicPassword);
        writer.Write((uint)text.Length);
        writer.Write(text);
        writer.Flush();
    }

    private bool Authenticate(SecurityType type)
    {
        if (type == SecurityType.Basic)
        {
            byte[] challenge = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(challenge);
            }
            writer.Write(challenge);
            writer.Flush();
            byte[] response = reader.ReadBytes(16);
            return VncPassword.Encrypt((string)masterData.GetSecurityData().AuthBasicPassword, challenge).SequenceEqual(response);
        }
        if (type == SecurityType.Windows)
        {
            SecurityData security = masterData.GetSecurityData();
            return WindowsLogon.Authenticate(reader, writer, security.AuthWindowsLogonServer, security.AuthWindowsSDDL);
        }
        return type == SecurityType.None;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private AcceptanceResult AskUser(int timeout)
    {
        return AcceptanceService.GetInstance().AskUser(name, timeout);
    }

    private void ReadMessage()
    {
        byte type = reader.ReadByte();
        switch (type)
        {
            case 0: // SetPixelFormat
                reader.ReadBytes(3);
                byte[] format = reader.ReadBytes(16);
                lock (sync)
                {
                    pixelFormat.Decode(format);
                    if (!pixelFormat.IsSupported()) throw new RfbProtocolException(RfbProtocolExceptionType.Undefined);
                    if (!pixelFormat.IsStandard()) UpdateMethods();
                    activeEncodings.Clear();
                }
                break;
            case 2: // SetEncodings
                reader.ReadByte();
                List<RfbEncodingType> encodings = new List<RfbEncodingType>();
                for (int n = reader.ReadUInt16(); n > 0; n--)
                {
                    encodings.Add((RfbEncodingType)reader.ReadInt32());
                }
                lock (sync)
                {
                    SetClientEncodings(encodings);
                }
                break;
            case 3: // FramebufferUpdateRequest
                bool incremental = reader.ReadByte() != 0;
                int x = reader.ReadUInt16(), y = reader.ReadUInt16();
                RECT area = new RECT(x, y, x + reader.ReadUInt16(), y + reader.ReadUInt16());
                lock (sync)
                {
                    requestArea = requestPending ? new RECT(Math.Min(area.Left, requestArea.Left), Math.Min(area.Top, requestArea.Top),
                        Math.Max(area.Right, requestArea.Right), Math.Max(area.Bottom, requestArea.Bottom)) : area;
                    requestIncremental = incremental && (requestIncremental || !requestPending);
                    requestPending = true;
                    Monitor.PulseAll(sync);
                }
                break;
            case 4: // KeyEvent
                bool down = reader.ReadByte() != 0;
                reader.ReadBytes(2);
                uint key = reader.ReadUInt32();
                if (IsInputAllowed()) InputInjector.Key(key, down);
                break;
            case 5: // PointerEvent
                byte mask = reader.ReadByte();
                int px = reader.ReadUInt16(), py = reader.ReadUInt16();
                if (IsInputAllowed())
                {
                    System.Drawing.Rectangle screen = GetScreen(GetServerData().ScreenRule);
                    InputInjector.Pointer(screen.Left + px, screen.Top + py, buttons, mask);
                }
                buttons = mask;
                break;
            case 6: // ClientCutText
                reader.ReadBytes(3);
                string text = Encoding.GetEncoding("ISO-8859-1").GetString(reader.ReadBytes((int)reader.ReadUInt32()));
                if (IsInputAllowed()) InputInjector.SetClipboard(text);
                break;
            default:
                throw new RfbProtocolException(RfbProtocolExceptionType.Undefined);
        }
    }

    /// <summary>
    /// Remote input reaches the desktop when the InputRule allows the viewers' input.
    /// </summary>
    private bool IsInputAllowed()
    {
        InputRule rule = GetServerData().InputRule;
        return rule == InputRule.Both || rule == InputRule.Remote;
    }

    /// <summary>
    /// Answers the open update request once something can be sent, looking for changes every
    /// PollInterval.
    /// </summary>
    private void UpdateLoop()
    {
        state.Enter();
        try
        {
            while (!stopped)
            {
                bool waiting;
                lock (sync)
                {
                    if (!requestPending)
                    {
                        Monitor.Wait(sync, 1000);
                        continue;
                    }
                    requestPending = !SendUpdate(requestArea, requestIncremental);
                    waiting = requestPending;
                }
                if (waiting) Thread.Sleep(PollInterval);
            }
        }
        catch (Exception ex)
        {
            if (!stopped && !(ex is IOException || ex is ObjectDisposedException))
            {
                Log.AuditError(Log.FindInnerException(ex));
            }
        }
        finally
        {
            Stop();
        }
    }
}
