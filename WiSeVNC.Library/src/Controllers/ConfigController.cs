using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DaldaLia.Windows;

namespace WiSeVNC.Library.Controllers
{
    /// <summary>
    /// The data context of a configuration window. CommandSave stores the edited settings and can
    /// run only while they differ from the stored ones. LoadAll puts the pages into the window's
    /// tab control (named "tabControl"); given no window, it takes them out again.
    /// </summary>
    public abstract class ConfigController
    {
        private readonly RelayCommand commandSave;

        // The tab control LoadAll filled, kept as object so the class loads where WPF is missing.
        private object tabControl;

        protected ConfigController()
        {
            commandSave = new RelayCommand(p => Save(), p => IsChanged());
        }

        public ICommand CommandSave
        {
            get { return commandSave; }
        }

        public void LoadAll(Window window)
        {
            ItemsControl tabs = tabControl as ItemsControl;
            if (tabs != null)
                tabs.Items.Clear();
            tabControl = window == null ? null : window.FindName("tabControl");
            tabs = tabControl as ItemsControl;
            if (tabs != null)
            {
                foreach (KeyValuePair<string, object> page in Pages())
                    tabs.Items.Add(new TabItem { Header = page.Key, Content = page.Value });
            }
        }

        /// <summary>
        /// Tells CommandSave's users to ask CanExecute again.
        /// </summary>
        protected void OnChanged()
        {
            commandSave.OnCanExecuteChanged();
        }

        /// <summary>
        /// The window's pages in order: header and content.
        /// </summary>
        protected abstract IEnumerable<KeyValuePair<string, object>> Pages();

        protected abstract bool IsChanged();

        protected abstract void Save();
    }
}
