using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.Setup.Pages {
	/// <summary>
	/// Interaction logic for LicenseStep
	/// </summary>
    internal sealed partial class LicenseStep : DaldaLia.Controls.WizardPage {

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseStep"/> class.
		/// </summary>
		public LicenseStep() {
			// Loads the page's XAML content; the page has no logic of its own.
			this.InitializeComponent();
		}
	}
}
