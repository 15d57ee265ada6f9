/*
 * Runs the configuration tool as a single elevated instance. OnStartup sets up logging, relaunches
 * itself elevated when needed and checks the product's assemblies. It then either shows
 * ConfigWindow modally on a new ViewModel, or signals the running instance when the named mutex is
 * taken. Every path ends in the finally block, which closes the mutex, disposes the view model and
 * shuts down with the exit code set along the way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DaldaLia.Windows;
using DaldaLia.Controls;
using WiSeVNC.Library.Registration;
using WiSeVNC.Library.Security;
using WiSeVNC.Manager.Views;
using WiSeVNCplatform;

namespace WiSeVNC.Manager
{
    public sealed partial class App : Application
    {
        private ViewModel m_viewmodel;

        internal ViewModel ViewModel
        {
            get { return m_viewmodel; }
            set { m_viewmodel = value; }
        }

        #region Startup

        private void OnStartup(object sender, StartupEventArgs e)
        {
            int exitCode = 0;
            // The name is shared by every instance of the program. Ownership is only requested at
            // WaitOne below, so the early returns never hold it.
            Mutex mutex = new Mutex(false, @"WiSeVNCmng.exe/{F7A43AC1-4C15-45FA-A00F-2E9BD24AAFFE}");
            try
            {
                // If event log setup fails, startup ends with exit code -1 after a plain WPF
                // message box.
                try
                {
                    Log.Protocol = Strings.ShortProductName;
                    Log.Source = Strings.ProductName;
                }
                catch
                {
                    System.Windows.MessageBox.Show(String.Format(Strings.EventLogFailed, Strings.ProductName), Strings.ProductName,
                        MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
                    exitCode = -1;
                    return;
                }

                // Without elevation, a second copy starts through the runas verb and this one
                // exits with -2. A declined elevation prompt makes Process.Start throw a
                // Win32Exception, which is caught below as -5.
                if (!Utilities.IsProcessElevated())
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    // FriendlyName is the executable's file name, resolved against the working
                    // directory set on the next line.
                    psi.FileName = AppDomain.CurrentDomain.FriendlyName;
                    psi.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    psi.Verb = @"runas";
                    psi.UseShellExecute = true;
                    psi.ErrorDialog = true;
                    Process.Start(psi);
                    exitCode = -2;
                    return;
                }

                Log.AuditInfo(String.Format(@"WiSeVNC Configuration started on {0} {1}, days: {2}, thread and UI culture: {3} / {4}, current culture: {5} / {6}", WinOS.Build, WinOS.Type, RegManager.Instance.Days, Thread.CurrentThread.CurrentCulture.ToString(), Thread.CurrentThread.CurrentUICulture.ToString(), CultureInfo.CurrentCulture.ToString(), CultureInfo.CurrentUICulture.ToString()));

                List<Assembly> untrustedassemblies = WinTrust.TrustLibs(new string[] { Strings.ProductName });
                if (untrustedassemblies.Count > 0)
                {
                    System.Windows.MessageBox.Show(String.Format(Strings.ApplicationUntrusted, Strings.ProductName), Strings.ProductName,
                        MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None);
                    Current.Shutdown();
                    return;
                }

                // WaitOne with a zero timeout tests the mutex without blocking: true means no
                // other instance holds it.
                if (mutex.WaitOne(0, false))
                {
                    m_viewmodel = new ViewModel(e.Args);
                    MainWindow = new ConfigWindow();
                    MainWindow.DataContext = m_viewmodel;
                    MainWindow.Resources = Resources;
                    // ShowDialog blocks until the window closes, so the finally block runs only
                    // after the user is done.
                    MainWindow.ShowDialog();
                }
                else
                {
                    // Another instance holds the mutex, so post it WM.USER + 1000, addressed by
                    // the global name, and exit with code 0.
                    WinHelper.PostMessage(@"Global\{E5E14729-2F43-4BC5-9564-D3305DA1EDA4}", WM.USER + 1000, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Win32Exception)
            {
                exitCode = -5;
            }
            catch (Exception x)
            {
                x = Log.FindInnerException(x);
                Log.AuditError(x);
                Log.Error(x.Message);
                DaldaLia.Controls.MessageBox.Show(x.Message, Strings.ProductName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                exitCode = -4;
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.Close();
                    mutex = null;
                }
                if (m_viewmodel != null)
                    m_viewmodel.Dispose();
                if (Current != null)
                    Current.Shutdown(exitCode);
            }
        }

        #endregion

        private void OnApplicationUnhandledException(object source, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs args)
        {
            try
            {
                // Setting Handled keeps the dispatcher from ending the app, and errors from
                // logging itself are swallowed.
                args.Handled = true;
                Log.AuditError(args.Exception);
            }
            catch
            {
            }
        }
    }
}
