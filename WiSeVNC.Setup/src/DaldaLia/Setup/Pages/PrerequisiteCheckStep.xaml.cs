using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DaldaLia.Setup.Pages {
    /// <summary>
    /// Interaction logic for PrerequisiteCheckStep.xaml
    /// </summary>
    internal sealed partial class PrerequisiteCheckStep : DaldaLia.Controls.WizardPage, System.ComponentModel.INotifyPropertyChanged {

        /// <summary>
        /// Gets whether to show the "Notes" section of the page.
        /// </summary>
        /// <value>
        /// <c>true</c> if notes should be shown; otherwise, <c>false</c>.
        /// </value>
        public bool ShowNotes {
            get {
                SetupContext viewModel = base.DataContext as SetupContext;
                if (viewModel == null) {
                    return false;
                }
                // Notes stay hidden while the prerequisite check runs and whenever
                // IsPrerequisiteCheckPassed() is true, and also when there is no SetupContext.
                return !viewModel.IsPrerequisiteCheckPassed() && !viewModel.IsPrerequisiteChecking;
            }
        }

        /// <summary>
        /// Button enablement can change with the checking state, so the notes-visibility binding is
        /// told to re-read its value.
        /// </summary>
        private void OnButtonIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e) {
            RaisePropertyChanged(StringResolver.es(-1741070722));
        }

        /// <summary>
        /// Handles the "Click" event of the "Prerequisites missing..." link.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event data.</param>
        private void OnPrerequisiteLinkClick(object sender, System.Windows.RoutedEventArgs e) {
            // The Hyperlink sits inside a DataTemplate, so its DataContext is the list item rather
            // than the page's context.
            System.Windows.Documents.Hyperlink hyperlink = sender as System.Windows.Documents.Hyperlink;
            if (hyperlink == null) {
                return;
            }

            // The page context is still needed to supply the message box caption.
            SetupContext viewModel = base.DataContext as SetupContext;
            if (viewModel == null) {
                return;
            }

            DaldaLia.Setup.Helpers.PrerequisiteItem item = hyperlink.DataContext as DaldaLia.Setup.Helpers.PrerequisiteItem;
            // Clicks without a PrerequisiteItem are ignored instead of showing an empty dialog.
            if (item == null) {
                return;
            }

            // Shows the item's message with an information icon and an OK button only.
            System.Windows.MessageBox.Show(item.Message, viewModel.GetText(StringResolver.es(-1741070834)), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk, System.Windows.MessageBoxResult.None);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrerequisiteCheckStep"/> class.
        /// </summary>
        public PrerequisiteCheckStep() {
            // Loads the XAML, including the list and the handlers that XAML wires up.
            this.InitializeComponent();
        }

        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        internal void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
