namespace WiSeVNC.Manager.Tabs
{
	/// <summary>
	/// Interaction logic for LicenseInfoTab.xaml
	/// </summary>
	internal partial class LicenseInfoTab
	{

		/// <summary>
		/// Loads the XAML; named elements stay null until this runs.
		/// </summary>
		public LicenseInfoTab()
		{
			this.InitializeComponent();
		}

		// Insert code required on object creation below this point.
	}
}
