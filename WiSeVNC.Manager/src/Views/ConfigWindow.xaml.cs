/*
 * Runs the configuration window. The title is built when the window is constructed. On load, the
 * ConfigController found in DataContext receives the window through LoadAll, and on unload it gets
 * LoadAll(null). Closing the window can offer to save first, and Ctrl+F11 opens the support tool.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DaldaLia;
using DaldaLia.Controls;
using WiSeVNC.Library.Controllers;
using WiSeVNC.Library.Helpers;
using WiSeVNCplatform;

namespace WiSeVNC.Manager.Views
{
    sealed partial class ConfigWindow : Window
    {
        private ConfigController _Controller;

        /// <summary>
        /// Hides the inherited Dispatcher with the dispatcher that was current when the constructor
        /// ran.
        /// </summary>
        public new System.Windows.Threading.Dispatcher Dispatcher { get; private set; }

        public ConfigWindow()
        {
            this.Dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            this.InitializeComponent();
            this.Title = Strings.ProductName + " admin " + DaldaLia.Windows.Utilities.GetVersion(typeof(ConfigWindow), true)+ " - " + Strings.ConfigWindowTitle;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If DataContext is not a ConfigController, the field stays null and the closing and
            // unload handlers skip the controller.
            _Controller = this.DataContext as ConfigController;
            if (_Controller == null)
            {
                return;
            }
            _Controller.LoadAll(this);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F11)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    // Handled takes SupportTool's result, so the key goes on to other handlers
                    // when that result is false.
                    e.Handled = CommandHelper.SupportTool(this);
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Window_Closing, which is where the save prompt happens.
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Prompts only while CommandSave can execute, with No as the default button. The close
            // is never cancelled, so answering No closes without saving. Without a controller
            // (another DataContext) the window just closes.
            if (_Controller != null && _Controller.CommandSave.CanExecute(null) && DaldaLia.Controls.MessageBox.Show(Strings.SaveBeforeClosing, Strings.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                _Controller.CommandSave.Execute(null);
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Guarded because Loaded may have found no controller.
            if (_Controller != null)
                _Controller.LoadAll(null);
        }

    }
}
