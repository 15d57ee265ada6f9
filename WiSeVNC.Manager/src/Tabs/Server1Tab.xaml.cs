namespace WiSeVNC.Manager.Tabs
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for Server1Tab.xaml
    /// </summary>
    internal partial class Server1Tab
    {

        /// <summary>
        /// Loads the XAML; named elements stay null until this runs.
        /// </summary>
        public Server1Tab()
        {
            this.InitializeComponent();
        }

        // Insert code required on object creation below this point.

    }
}
