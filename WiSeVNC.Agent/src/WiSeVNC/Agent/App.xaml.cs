using System;
using System.Threading;
using System.Windows;
using DaldaLia.Data;
using DaldaLia.Windows;
using System.ComponentModel;
using System.Messaging;

namespace WiSeVNC.Agent
{
  /// <summary>
  /// Interaction logic for App.xaml
  /// </summary>
  public sealed partial class App : Application
  {
    #region Methods

    /// <summary>
    /// Returns the agent context created at startup.
    /// </summary>
    internal AgentContext GetAgentArgs()
    {
      return agent;
    }

    /// <summary>
    /// Event handler for <see cref="Application.Startup"/> event that configures
    /// logging, creates the agent and starts it.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">The event arguments.</param>
    private void App_Startup(object sender, StartupEventArgs e)
    {
      // Exit code passed to Shutdown in the finally block; it stays 0 unless a failure below sets
      // it.
      int ret = 0;

      try
      {
        try
        {
          // 
          // Configure log library
          //
          Log.Protocol = Strings.ShortProductName;
          Log.Source = Strings.ProductName;
        }
        catch
        {
          MessageBox.Show(
              string.Format(Strings.EventLogFailed, Strings.ProductName),
              Strings.ProductName,
              MessageBoxButton.OK,
              MessageBoxImage.Error);

          ret = -1;
          // Returning still runs the finally block, so the application shuts down with -1; agent
          // is still null here, so nothing is disposed.
          return;
        }

        //
        // Report OS version
        //
        Log.AuditInfo(
            string.Format(
                Com.WiSeVNC.Properties.Resources.OSVersionAudit,
                WinOS.Build,
                WinOS.Type,
                Thread.CurrentThread.CurrentCulture.ToString(),
                Thread.CurrentThread.CurrentUICulture.ToString(),
                System.Globalization.CultureInfo.CurrentCulture.ToString(),
                System.Globalization.CultureInfo.CurrentUICulture.ToString()
                ));

        //
        // Initialize agent with the command line arguments.
        //
        agent = new AgentContext(e.Args);
        // Whether Run returns or throws, the finally block disposes the agent and shuts the
        // application down.
        AcceptanceService.GetInstance().Run(agent);
      }
      catch (Win32Exception)
      {
        // Win32 and message queue failures are neither logged nor shown; only the exit codes -5
        // and -6 report them.
        ret = -5;
      }
      catch (MessageQueueException)
      {
        ret = -6;
      }
      catch (Exception ex)
      {
        ex = Log.FindInnerException(ex);

        Log.AuditError(ex);
        Log.Error(ex.Message);

        DaldaLia.Controls.MessageBox.Show(
            ex.Message,
            Strings.ProductName,
            MessageBoxButton.OK,
            MessageBoxImage.Error,
            MessageBoxResult.OK);

        ret = -4;
      }
      finally
      {
        if (null != agent)
        {
          agent.Dispose();
        }
        // Shutdown is skipped when no Application instance exists.
        if (null != Application.Current)
        {
          Application.Current.Shutdown(ret);
        }
      }
    }

    /// <summary>
    /// Event handler for <see cref="Application.DispatcherUnhandledException"/>
    /// event that logs a message.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">The event data.</param>
    private void App_DispatcherUnhandledException(
        object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
      try
      {
        // Marked handled before logging, so a failing log call cannot leave the exception
        // unhandled and end the application.
        e.Handled = true;
        Log.AuditError(e.Exception);
      }
      catch
      {
      }
    }

    #endregion Methods

    #region Locals

    AgentContext agent;

    #endregion Locals
  }
}
