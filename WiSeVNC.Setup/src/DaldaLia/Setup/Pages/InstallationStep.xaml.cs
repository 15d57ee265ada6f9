using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.Setup.Pages {
    internal sealed partial class InstallationStep : DaldaLia.Controls.WizardPage {

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationStep"/> class.
        /// </summary>
        public InstallationStep() {
            // Loads the page's XAML content; the page has no logic of its own.
            this.InitializeComponent();
        }
    }
}
