/*
 * Wizard page exposing CanRepair, which it computes from the SetupContext found in its
 * DataContext. The getter subscribes to the detection object's PropertyChanged, so later changes
 * to two watched properties raise PropertyChanged for this page and make bindings read CanRepair
 * again; notifications begin only after the first read.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.Setup.Pages {
    internal sealed partial class InstallationModeStep : DaldaLia.Controls.WizardPage, System.ComponentModel.INotifyPropertyChanged {

        private SetupContext viewModel;

        public bool CanRepair {
            get {
                viewModel = base.DataContext as SetupContext;
                if (viewModel == null) {
    			    return false;
    		    }
                // Removing before adding keeps at most one subscription, however often bindings
                // call this getter.
                viewModel.Detect.PropertyChanged -= OnDetectPropertyChanged;
    		    viewModel.Detect.PropertyChanged += OnDetectPropertyChanged;
                // True only when both detection checks return false.
                return !viewModel.Detect.IsNewerInstalled() && !viewModel.Detect.IsProductInstalled();
            }
        }

        private void OnDetectPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Changes to any other property name are ignored.
            if (e.PropertyName == StringResolver.es(-1741070562) || e.PropertyName == StringResolver.es(-1741070560)) {
                RaisePropertyChanged(StringResolver.es(-1741070537));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationModeStep"/> class.
        /// </summary>
        public InstallationModeStep() {
            this.InitializeComponent();
        }

        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        internal void RaisePropertyChanged(string propertyName) {
            // The event is null while nothing listens, so raising it unchecked would throw.
            if (PropertyChanged != null) {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
