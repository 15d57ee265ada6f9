namespace WiSeVNC.Manager.Tabs
{
	using System.Windows;

	/// <summary>
	/// Interaction logic for Server2Tab.xaml
	/// </summary>
	internal partial class Server2Tab
	{

		/// <summary>
		/// Loads the XAML; named elements stay null until this runs.
		/// </summary>
		public Server2Tab()
		{
			this.InitializeComponent();
		}

        // Insert code required on object creation below this point.
    }
}
