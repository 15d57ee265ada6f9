using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.Setup.Pages {
    /// <summary>
    /// Interaction logic for ReadyStep.xaml
    /// </summary>
    internal sealed partial class ReadyStep : DaldaLia.Controls.WizardPage, System.ComponentModel.INotifyPropertyChanged {

        /// <summary>
        /// Gets whether the back button should be enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if the back button should be enabled; otherwise, <c>false</c>.
        /// </value>
        public bool CanBack {
            get {
                // Without a SetupContext the page reports that going back is not allowed.
                SetupContext viewModel = base.DataContext as SetupContext;
                if (viewModel == null) {
                    return false;
                }
                // Removing before adding keeps a single subscription across repeated getter calls.
                viewModel.Plan.PropertyChanged -= CanBackRelevantPropertyChanged;
                viewModel.Plan.PropertyChanged += CanBackRelevantPropertyChanged;
                // Going back is allowed only for Change, Reinstall and Update modes; every other
                // mode keeps the back button disabled.
                return viewModel.Plan.Mode == DaldaLia.Setup.Helpers.InstallMode.Change || viewModel.Plan.Mode == DaldaLia.Setup.Helpers.InstallMode.Reinstall || viewModel.Plan.Mode == DaldaLia.Setup.Helpers.InstallMode.Update;
            }
        }

        /// <summary>
        /// Listens to the Plan object so CanBack is re-read when the relevant Plan property
        /// changes.
        /// </summary>
        private void CanBackRelevantPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Only the one Plan property that affects Mode triggers a refresh; other changes are
            // ignored.
            if (e.PropertyName == StringResolver.es(-1741070989)) {
                RaisePropertyChanged(StringResolver.es(-1741071090));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadyStep"/> class.
        /// </summary>
        public ReadyStep() {
            // Loads the page's XAML content.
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
