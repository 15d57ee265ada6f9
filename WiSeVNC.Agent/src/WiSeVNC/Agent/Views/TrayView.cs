using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;
using WiSeVNC.Library.Views;

namespace WiSeVNC.Agent.Views
{
    /// <summary>
    /// The agent's dashboard: an icon in the notification area whose menu runs the commands of
    /// ClientConnectionViewModel and shows the About window. Windows only. The product's tray
    /// icons are among the hidden Images, so Windows' application icon stands in for them.
    /// </summary>
    internal sealed class TrayView : IDisposable
    {
        private readonly NotifyIcon icon = new NotifyIcon();

        public TrayView(AgentContext agent)
        {
            ClientConnectionViewModel model = new ClientConnectionViewModel(agent);
            ContextMenuStrip menu = new ContextMenuStrip();
            Add(menu, Strings.TrayItemConnect, model.ConnectCommand, null);
            Add(menu, Strings.TrayItemDisconnect, model.RefreshCommand, null);
            menu.Items.Add(Strings.TrayItemAbout, null, (sender, e) => new SplashWindow().Show());
            // The icon has no window of its own for Exit to close.
            Add(menu, Strings.TrayItemExit, model.ExitCommand, IntPtr.Zero);
            icon.ContextMenuStrip = menu;
            icon.Icon = SystemIcons.Application;
            icon.Text = Strings.ProductName;
            icon.Visible = true;
        }

        /// <summary>
        /// Adds an item that runs the command; each time the menu opens, the item is enabled as
        /// the command's CanExecute says.
        /// </summary>
        private static void Add(ContextMenuStrip menu, string text, ICommand command, object parameter)
        {
            ToolStripItem item = menu.Items.Add(text, null, (sender, e) => command.Execute(parameter));
            menu.Opening += (sender, e) => item.Enabled = command.CanExecute(parameter);
        }

        public void Dispose()
        {
            icon.Visible = false;
            icon.ContextMenuStrip.Dispose();
            icon.Dispose();
        }
    }
}
