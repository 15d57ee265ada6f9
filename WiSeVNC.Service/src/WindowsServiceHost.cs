#region Using directives

using System;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using System.Security.Principal;
using System.ComponentModel;
using System.Globalization;
using DaldaLia.Windows;

#endregion

internal sealed class WindowsServiceHost : ServiceBase
{
    #region Header
    public WindowsServiceHost()
    {
        InitializeComponent();
    }

    private IContainer components = null;
    #endregion

    #region Methods
    /// <summary>
    /// Start this service.
    /// </summary>
    /// <param name="args">command line arguments</param>
    protected override void OnStart(string[] args)
    {
        // Any other account fails the start here with exit code -2. Logging is not configured
        // and the host is not opened.
        if (!WindowsIdentity.GetCurrent().IsSystem)
        {
            Log.Error(DefaultValues.InvalidUser());
            ExitCode = -2;
            throw new InvalidOperationException(DefaultValues.InvalidUser());
        }

        try
        {
            /* Set logging protocol and source */
            Log.Protocol = DefaultValues.DefaultProtocol();
            Log.Source = DefaultValues.ApplicationName();

            Log.Info(DefaultValues.ServiceStarting());
            Log.AuditInfo(String.Format(DefaultValues.ServiceStartInfo(),
                                        WinOS.Build,
                                        WinOS.Type,
                                        WiSeVNC.Library.Registration.RegManager.Instance.Days,
                                        System.Threading.Thread.CurrentThread.CurrentCulture,
                                        System.Threading.Thread.CurrentThread.CurrentUICulture,
                                        CultureInfo.CurrentCulture,
                                        CultureInfo.CurrentUICulture));

            // If this throws, the host below is never started.
            PasswordCipher.GetInstance().Initialize();
            ContractHostManager.GetInstance().Start();

            // Assigned only if empty, so a thread start that was set earlier is kept.
            if (TrayStartIoThread == null)
            {
                TrayStartIoThread = StartThreadTray;
            }

            Thread tr = new Thread(TrayStartIoThread);
            // As a background thread it does not keep the process alive once the service stops. It
            // runs in a single-threaded apartment.
            tr.IsBackground = true;
            tr.SetApartmentState(ApartmentState.STA);
            tr.Start();

            Log.Info(DefaultValues.ServiceInitialized());
        }
        catch (Exception e)
        {
            // A start failure is logged, marked with exit code -4 and thrown on, so the service
            // fails to start instead of running without its host.
            Log.AuditError(e);
            Log.Error(e.Message);
            ExitCode = -4;
            throw;
        }
    }

    protected override void OnShutdown()
    {
        // System shutdown does the same teardown as a stop.
        OnStop();
    }

    /// <summary>
    /// Stop this service.
    /// </summary>
    protected override void OnStop()
    {
        try
        {
            // User sessions are stopped before the communication host is closed.
            UserSessionManager.GetInstance().Stop();
            ContractHostManager.GetInstance().Stop();

            Log.Warn(DefaultValues.ServiceTerminated());
        }
        catch (Exception e)
        {
            Log.AuditError(e);
            Log.Error(e.Message);
            // A stop failure is logged and marked with exit code -5.
            ExitCode = -5;
        }
    }

    /// <summary>
    /// Hands a session change (logon, connect, ...) to the manager that keeps the agent running.
    /// </summary>
    protected override void OnSessionChange(SessionChangeDescription changeDescription)
    {
        UserSessionManager.GetInstance().SessionChanged((SessionEventKind)changeDescription.Reason);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        CanHandleSessionChangeEvent = true;
        CanShutdown = true;
        ServiceName = StringDecoder.Decode(2117028062);
    }

    private static ThreadStart TrayStartIoThread;

    private static void StartThreadTray()
    {
        UserSessionManager.GetInstance().Run();
    }
    #endregion
}
