using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace DaldaLia.Setup.Pages {
	/// <summary>
	/// Interaction logic for TrialExpiredStep
	/// </summary>
	internal sealed partial class TrialExpiredStep : DaldaLia.Controls.WizardPage {

		/// <summary>
		/// Identifies the trial expiry date dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpiryDateProperty = DependencyProperty.Register(StringResolver.es(-1741071776), typeof(System.DateTime),typeof(TrialExpiredStep), new PropertyMetadata(default(System.DateTime)));

		/// <summary>
		/// Gets the expiration date of the trial.
		/// </summary>
		/// <returns>
		/// The trial expiration date.
		/// </returns>
		public DateTime GetExpiryDate() {
			return (DateTime)GetValue(ExpiryDateProperty);
		}

		/// <summary>
		/// Sets the expiration date of the trial.
		/// </summary>
		/// <param name="value">The trial expiration date.</param>
		public void SetExpiryDate(DateTime value) {
			SetValue(ExpiryDateProperty, value);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TrialExpiredStep"/> class.
		/// </summary>
		public TrialExpiredStep() {
			this.InitializeComponent();
		}

		/// <summary>
		/// The info text's handler: the binding is set again and the text rewritten on each Loaded
		/// event.
		/// </summary>
		private void OnInfoTextLoaded(object sender, System.Windows.RoutedEventArgs e) {
			// The binding captures DataContext as it is at load time and does not follow later
			// DataContext changes.
			System.Windows.Data.Binding binding = new System.Windows.Data.Binding(StringResolver.es(-1741071463)) {
				Source = base.DataContext,
				Mode = System.Windows.Data.BindingMode.OneWay,
			};
			// The binding has to be in place before the read below, so the formatted text uses the
			// bound date rather than the default.
			BindingOperations.SetBinding(this, ExpiryDateProperty, binding);

			// The text is formatted once, using the UI culture, and is not updated if the date
			// changes after loading.
			this.infoText.Text = string.Format(CultureInfo.CurrentUICulture, WiSeVNC.Setup.Properties.Strings.TrialExpiredStep_Info1, this.GetExpiryDate());
		}
	}
}
