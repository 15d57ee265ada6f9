using System.Windows;
using DaldaLia.SupportTool.Views;

namespace DaldaLia.SupportTool
{
    /// <summary>
    /// Opens the workspace window with a view model made from the command line. The view model is
    /// made here, on the UI thread, once MainWindow is set: it keeps this thread's dispatcher and
    /// gives the main window to its startup refresh as the owner of error boxes.
    /// </summary>
    public partial class App : Application
    {
        private WorkspaceViewModel workspace;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            WorkspaceWindow window = new WorkspaceWindow();
            MainWindow = window;
            workspace = new WorkspaceViewModel(e.Args);
            window.DataContext = workspace;
            window.Show();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (workspace != null)
                workspace.Dispose();
        }
    }
}
